/// <summary>
/// Names four skin kinds. defaultSkin, listed first, is the enum's zero value, so an unset field of
/// this type holds it.
/// </summary>
public enum SkinType
{
    defaultSkin,
    bee,
    skinSilver,
    skinGold
}
