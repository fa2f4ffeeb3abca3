namespace MMO.Common.Operations
{
    public abstract class BaseOperation
    {
        public abstract EType OpType { get; }

        // the handler that serves the operation where this side answers it; client operations have none
        public virtual IOperationHandler CreateHandler()
        {
            return null;
        }
    }
}
