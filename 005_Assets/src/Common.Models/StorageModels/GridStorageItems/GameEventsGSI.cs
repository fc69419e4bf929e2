/*
 * Game event grid built on the shared enum-keyed base. It uses GameEventType keys, GameEventsGRSI
 * rows and GameEventSK storage keys, and adds no columns of its own, so both source lists are
 * empty.
 */
using System.Collections.Generic;
using Obravel.Extentions;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Obravel.ByteParser.DataTypes.KeyTypes;
using Common.Types;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class GameEventsGSI : EnumKeyGSI<GameEventType, GameEventsGRSI, GameEventSK>
	{
	    public GameEventsGSI() : base()
		{
		}
		#region BaseStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new string[]{
				}
				;
			}
		}
		#endregion
    }
}
