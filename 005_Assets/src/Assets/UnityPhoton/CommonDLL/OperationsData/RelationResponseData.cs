/*
 * Carries one relation to another user (its id, name, type, online flag and optional social id)
 * and converts it to and from a byte-keyed dictionary.
 */
using System.Collections.Generic;
using Common;
using Common.Types;

public class RelationResponseData 
    {
        public RelationResponseData() { }

        public long UserId { get; set; }
        public byte RelationType { get; set; }
        public string UserName { get; set; }

        public bool Online { get; set; }

        public string SocialId { get; set; }

        public Dictionary<byte, object> Serialize()
        {
            Dictionary<byte, object> dict = new Dictionary<byte, object>
            {
                {(byte) ParameterCode.AccountId, this.UserId},
                {(byte) ParameterCode.AccountName, this.UserName},
                {(byte) ParameterCode.RelationType, this.RelationType},
                {(byte) ParameterCode.AccountOnline, this.Online}
            };
            // The social id key is written only when non-empty, and Deserialize turns a missing
            // key into null, so an empty SocialId comes back as null after a round trip.
            if (!string.IsNullOrEmpty(this.SocialId))
                dict[(byte) ParameterCode.SocialId] = this.SocialId;
            return dict;
        }

        public static RelationResponseData Deserialize(object value)
        {
            // The four core keys are required and must hold exactly long, string, byte and bool,
            // or the casts throw.
            var dict = (Dictionary<byte, object>)value;

            RelationResponseData data = new RelationResponseData
            {
                UserId = (long)dict[(byte)ParameterCode.AccountId],
                UserName = (string)dict[(byte)ParameterCode.AccountName],
                RelationType = (byte)dict[(byte)ParameterCode.RelationType],
                Online = (bool)dict[(byte)ParameterCode.AccountOnline],
                SocialId = dict.ContainsKey((byte)ParameterCode.SocialId) ? (string)dict[(byte)ParameterCode.SocialId] : null
            };
            
            return data;
        }

        public override string ToString()
        {
            return string.Format("Relation response Id={0}; name={1}; type={2}; online={3}; socialId={4}",
                this.UserId, this.UserName, this.RelationType, this.Online, this.SocialId);
        }
    }
