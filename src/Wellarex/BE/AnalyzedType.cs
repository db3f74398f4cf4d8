namespace Wellarex.BE
{
    // The analysed type that a design smell is in.
    public class AnalyzedType
    {
        private readonly int _typeType;

        // typeType: 0 class, 1 interface, 2 enum.
        public AnalyzedType(int typeType)
        {
            _typeType = typeType;
        }

        public int GetTypeType()
        {
            return _typeType;
        }
    }
}
