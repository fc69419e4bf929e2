/*
 * Storage sync result holding a new version, an optional map of updated entries keyed by 64-bit
 * id, and an optional list of deleted ids.
 */
using System;
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class SyncStorageResponse : BaseResponse
	{
		public SyncStorageResponse() { }

		public SyncStorageResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// Stored by reference without checks, so updated and deleted may stay null, as their
        /// optional codes 79 and 78 permit.
        /// </summary>
        public SyncStorageResponse(Dictionary<long, object> updated, int version, List<long> deleted)
        {
            Updated = updated;
            Version = version;
            Deleted = deleted;
        }

        [DataMember(Code = (byte)79, IsOptional = true)]
        public Dictionary<long, object> Updated { get; private set; }

        [DataMember(Code = (byte)77, IsOptional = false)]
        public int Version { get; private set; }

        [DataMember(Code = (byte)78, IsOptional = true)]
        public List<long> Deleted { get; private set; }
	}
}
