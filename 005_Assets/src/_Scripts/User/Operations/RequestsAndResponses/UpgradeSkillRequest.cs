/*
 * Request naming a skill by a required byte number under code 161, so values range from 0 to 255.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpgradeSkillRequest : BaseRequest
	{
		public UpgradeSkillRequest() { }

		public UpgradeSkillRequest(byte skillNumber) 
		{
			SkillNumber = skillNumber;
		}

        [DataMember(Code = (byte)161, IsOptional = false)]
        public byte SkillNumber { get; set;}

	}
}
