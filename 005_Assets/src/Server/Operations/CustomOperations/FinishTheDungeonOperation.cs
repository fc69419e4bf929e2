/*
 * Binds finish-the-dungeon request and response types to the generic base through a fixed
 * operation code and failure code. Its IsEncrypted override returns true.
 */
namespace Common.Operations.CustomOperations
{
using Common.Operations.RequestAndResponse;
using Common.DbEntities;
using Extentions.Server;
using Common.Facets;
using Common.Utils;
	
    public class FinishTheDungeonOperation : CustomBaseOperation<FinishTheDungeonRequest, FinishTheDungeonResponse>
    {
        public FinishTheDungeonOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.FinishTheDungeon; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.FinishTheDungeonFailed; }
        }
        
        /// <summary>
        /// A constant true, so every FinishTheDungeon instance reports as encrypted to the base
        /// class.
        /// </summary>
        protected override bool IsEncrypted
        {
            get { return true; }
        }
        
    }
}
