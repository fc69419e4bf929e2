namespace Common.Operations.RequestAndResponse
{
    using System.Collections.Generic;

    using Common.Operations.DataTransferObjects;

    using Obravel.Operations;
    using Obravel.Operations.RequestAndResponse;

    /// <summary>Response with user heroes.</summary>
    public class UserHeroesResponse : BaseResponse
    {
        /// <summary>Initializes a new instance of the <see cref="UserHeroesResponse"/> class.</summary>
        public UserHeroesResponse()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="UserHeroesResponse"/> class.</summary>
        public UserHeroesResponse(Dictionary<byte, object> dictionary)
        : base(dictionary)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="UserHeroesResponse"/> class.</summary>
        public UserHeroesResponse(List<Dictionary<byte, object>> heroes)
        {
            this.Heroes = heroes;
        }

        /// <summary>User heroes.</summary>
        [DataMember(Code = 180, IsOptional = false)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }

        /// <summary>Heroes DTO.</summary>
        public IEnumerable<HeroDTO> HeroDTOs
        {
            get
            {
                foreach (var hero in this.Heroes)
                {
                    yield return new HeroDTO(hero);
                }
            }
        }
    }
}
