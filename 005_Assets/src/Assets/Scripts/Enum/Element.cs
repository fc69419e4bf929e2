/// <summary>
/// Four elements with explicit values 0 to 3, Earth being the default.
/// </summary>
public enum Element
{
    Earth=0,
    Fire=1,
    Wind=2,
    Water=3
}
