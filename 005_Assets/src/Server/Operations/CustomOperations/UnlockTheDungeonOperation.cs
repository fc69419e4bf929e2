/*
 * Declares the unlock-the-dungeon operation, a generic-base subclass that only returns a constant
 * operation code and a constant failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	using Common.Models;
	
    public class UnlockTheDungeonOperation : CustomBaseOperation<UnlockTheDungeonRequest, UnlockTheDungeonResponse>
    {
        public UnlockTheDungeonOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UnlockTheDungeon; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // UnlockTheDungeonFailed is always paired with the UnlockTheDungeon code.
            get { return CustomErrorCode.UnlockTheDungeonFailed; }
        }

        
    }
}
