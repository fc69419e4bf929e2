/*
 * Reads a social account id, and whether its bonus was received, from a parameter dictionary. Both
 * keys are required, and the value must be a Dictionary<byte, object>.
 */
using Common;
using ExitGames.Client.Photon;
using System.Collections.Generic;

public class SocialResponseData 
    {
        public SocialResponseData() { }

        public string SocialId { get; set; }

        public bool IsBonusReceived { get; set; }

        public static SocialResponseData Deserialize(object value)
        {
            var dict = (Dictionary<byte, object>)value;

            return new SocialResponseData
            {
                SocialId = (string)dict[(byte)ParameterCode.SocialId],
                IsBonusReceived = (bool)dict[(byte)ParameterCode.IsBonusReceived],
            };
        }

        public override string ToString()
        {
            return string.Format("GameEvent: SocialId={0}, WasConnected={1}",
                this.SocialId, this.IsBonusReceived);
        }

    }
