namespace SafetyDesigner.Public
{
    /// <summary>
    /// A combo box item: the value and the format it is shown with, e.g. "{0} s".
    /// </summary>
    public class UsrValue
    {
        public int Value { get; }

        private readonly string format;

        public UsrValue(int value, string format)
        {
            Value = value;
            this.format = format;
        }

        public override string ToString() => string.Format(format, Value);
    }
}
