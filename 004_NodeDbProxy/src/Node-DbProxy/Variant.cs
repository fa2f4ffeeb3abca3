namespace Sql2Cs
{
    // A column value of a static-data record; IsNull stands for the database's NULL
    [System.Serializable]
    public class Variant<T>
    {
        public T Value { get; set; }
        public bool IsNull { get; private set; }

        public Variant()
            : this(default(T), true)
        {
        }

        public Variant(T value)
            : this(value, false)
        {
        }

        public static implicit operator T(Variant<T> variant)
        {
            return variant.Value;
        }

        public Variant(T value, bool isNull)
        {
            Value = value;
            IsNull = isNull;
        }
    }
}
