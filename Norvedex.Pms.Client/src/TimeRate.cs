namespace Norvedex.Pms.Client
{
    /// <summary>
    /// A refresh or timeout choice in a drop-down: its value (Key) and the text shown. Two are equal
    /// when their keys are, so a stored value selects its item.
    /// </summary>
    public class TimeRate
    {
        private readonly int _key;
        private readonly string _text;

        public TimeRate(int key, string text)
        {
            _key = key;
            _text = text;
        }

        public int Key
        {
            get { return _key; }
        }

        public override bool Equals(object obj)
        {
            TimeRate other = obj as TimeRate;
            return other != null && other._key == _key;
        }

        public override int GetHashCode()
        {
            return _key;
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
