public class SomeCounter : Counter<SomeCounter> {
    int qwe;
    public override int value
    {
        get
        {
            return qwe;
        }
        set
        {
            qwe = value;
        }
    }
}
