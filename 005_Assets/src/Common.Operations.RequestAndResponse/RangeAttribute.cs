namespace Obravel.Operations.Attribute
{
    /// <summary>The range a request value must lie in (as the server checks it).</summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class RangeAttribute : System.Attribute
    {
        public RangeAttribute(long min, long max)
        {
            Min = min;
            Max = max;
        }

        public long Min { get; private set; }

        public long Max { get; private set; }
    }
}
