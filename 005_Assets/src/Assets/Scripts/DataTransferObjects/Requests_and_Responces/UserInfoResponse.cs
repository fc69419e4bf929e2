namespace Common.Operations.RequestAndResponse
{
    using System.Collections.Generic;

    using Common.Operations.DataTransferObjects;

    using Obravel.Operations;
    using Obravel.Operations.RequestAndResponse;

    /// <summary>Response with user info.</summary>
    public class UserInfoResponse : BaseResponse
    {
        /// <summary>Initializes a new instance of the <see cref="UserInfoResponse"/> class.</summary>
        public UserInfoResponse()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="UserInfoResponse"/> class.</summary>
        public UserInfoResponse(Dictionary<byte, object> dictionary)
        : base(dictionary)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="UserInfoResponse"/> class.</summary>
        public UserInfoResponse(
            Dictionary<byte, object> user,
            List<Dictionary<byte, object>> quests,
            Dictionary<byte, object> socialConnects,
            int storageVersion,
            byte finishLevelCode,
            List<Dictionary<byte, object>> heroes,
            List<Dictionary<byte, object>> inventory,
            bool isPurchase)
        {
            this.User = user;
            this.Quests = quests;
            this.SocialConnects = socialConnects;
            this.StorageVersion = storageVersion;
            this.FinishLevelCode = finishLevelCode;
            this.IsPurchase = isPurchase;
            this.Heroes = heroes;
            this.Inventory = inventory;
        }

        /// <summary>User info.</summary>
        [DataMember(Code = 181, IsOptional = false)]
        public Dictionary<byte, object> User { get; private set; }

        /// <summary>User quests.</summary>
        [DataMember(Code = 163, IsOptional = false)]
        public List<Dictionary<byte, object>> Quests { get; private set; }

        /// <summary>User social connects.</summary>
        [DataMember(Code = 107, IsOptional = false)]
        public Dictionary<byte, object> SocialConnects { get; private set; }

        /// <summary>Current user storage version.</summary>
        [DataMember(Code = 77, IsOptional = false)]
        public int StorageVersion { get; private set; }

        /// <summary>Current user finish level code.</summary>
        [DataMember(Code = 71, IsOptional = false)]
        public byte FinishLevelCode { get; private set; }

        /// <summary>Game need to purchase flag.</summary>
        [DataMember(Code = 66, IsOptional = false)]
        public bool IsPurchase { get; private set; }

        /// <summary>User heroes.</summary>
        [DataMember(Code = 180, IsOptional = false)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }

        /// <summary>User items.</summary>
        [DataMember(Code = 179, IsOptional = false)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
    }
}
