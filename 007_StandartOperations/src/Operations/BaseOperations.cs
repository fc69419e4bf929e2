/*
 * Looks up operation objects by their byte code; subclasses register each one through Add and
 * callers fetch it with TryGetOperation.
 */
using System.Collections.Generic;

namespace Obravel.Operations.CustomOperations
{
    public abstract class BaseOperations
    {
        private readonly IDictionary<byte, BaseOperation> _operations;

        protected BaseOperations()
        {
            _operations = new Dictionary<byte, BaseOperation>();
        }

        public bool TryGetOperation(byte operationCode, out BaseOperation operation)
        {
            return _operations.TryGetValue(operationCode, out operation);
        }

        protected void Add(BaseOperation operation)
        {
            // Dictionary.Add throws ArgumentException on a repeated code, so each code can be
            // registered once.
            _operations.Add(operation.Code, operation);
        }

        protected void ValidateOperations()
        {

        }
    }
}
