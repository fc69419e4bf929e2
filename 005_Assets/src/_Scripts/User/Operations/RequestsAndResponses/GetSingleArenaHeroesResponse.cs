/*
 * Response with an optional list of byte-keyed dictionaries that SingleArenaUserDTOs turns lazily
 * into SingleArenaUserDTO objects.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GetSingleArenaHeroesResponse : BaseResponse
    {
        public GetSingleArenaHeroesResponse() { }

        public GetSingleArenaHeroesResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// A null argument is skipped, so List stays null and the DTO sequence comes out empty.
        /// </summary>
        public GetSingleArenaHeroesResponse(List<Dictionary<byte, object>> list)
        {
            if (null != list)
                List = list;
        }

        [DataMember(Code = (byte)175, IsOptional = true)]
        public List<Dictionary<byte, object>> List {get; private set;}

        /// <summary>
        /// Deferred: each enumeration reads List afresh and builds a new DTO per dictionary, so 3
        /// entries yield 3 new objects in list order every time.
        /// </summary>
        public IEnumerable<SingleArenaUserDTO> SingleArenaUserDTOs
        {
            get
            {
                if (null == List)
                    yield break;

                foreach (Dictionary<byte, object> dto in List)
                    yield return new SingleArenaUserDTO(dto);
            }
        }

    }
}
