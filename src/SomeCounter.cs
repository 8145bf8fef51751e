/// <summary>
/// Counter whose value is a plain int with no limits or side effects.
/// </summary>
public class SomeCounter : Counter<SomeCounter> {
    int count;
    public override int value
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
        }
    }
}
