/*
 * Fills the hero details panel by choosing one of four view modes from the hero type, the
 * account's hero lock state, its max character level and the unit data, then shows exactly one
 * content block under a title. The description and "attributes not available" modes share the
 * scrolling details label. The attributes mode hands the hero and unit to the attributes block.
 * Hero type Any gives the invalid mode, which hides everything and logs an error.
 */
using UnityEngine;
using Obravel.Storage;
using Common.Types;
using Obravel.Logger;
using Common.Models.StorageModels.GridStorageItems;
using Obravel.Common.Unity3d;
using Common;

public class UIHeroDetails : MonoBehaviour
{
	/// <summary>
	/// Picks which block UpdateValues shows. The enum order matters only for INVALID being zero,
	/// the default before any check runs.
	/// </summary>
	private enum ViewMode
	{
		/// <summary>
		/// Invalid view mode. All objects are hidden.
		/// </summary>
		INVALID = 0,
		/// <summary>
		/// Shows Label with details of hero. Attributes block is hidden.
		/// </summary>
		DESCRIPTION,
		/// <summary>
		/// Shows Attributes details for hero. Details label is hidden.
		/// </summary>
		ATTRIBUTES,
		/// <summary>
		/// Attributes are not available. Details label contains message.
		/// </summary>
		ATTRIBUTES_NOT_AVAILABLE
	};

	public UILabel titleLabel;
	public UIAttributesBlock attributesBlock;
	public GameObject detailsBlock;
	public UILabel detailsLabel;
	public UIDraggablePanel detailsPanel;

	public UIHeroDetails()
	{

	}

	/// <summary>
	/// baseUnit may be null; it is only passed on in ATTRIBUTES mode, which requires it to be
	/// non-null.
	/// </summary>
	public void UpdateValues(HeroType heroType, BaseUnit baseUnit)
	{
		ViewMode viewMode = ViewMode.INVALID;
		if(heroType != HeroType.Any)
		{
			// Attributes are offered only once the account's max character level is above 1 and
			// this hero is unlocked; a locked hero or a level-1 account gets the plain
			// description.
			if (AccountState.MaxCharacterLevel > 1 && !AccountState.HeroIsLocked(heroType))
			{
				viewMode = baseUnit != null
					&& heroType.IsAvailable() ? ViewMode.ATTRIBUTES : ViewMode.ATTRIBUTES_NOT_AVAILABLE;
			}
			else
			{
				viewMode = ViewMode.DESCRIPTION;
			}
		}
		// True for the two modes that write text into detailsLabel, so the details block and the
		// attributes block are never active together.
		bool mode = viewMode == ViewMode.DESCRIPTION
			|| ViewMode.ATTRIBUTES_NOT_AVAILABLE == viewMode;

		titleLabel.gameObject.SetActive(!(ViewMode.INVALID == viewMode));
		detailsBlock.SetActive(viewMode != ViewMode.INVALID && mode);
		attributesBlock.gameObject.SetActive(viewMode != ViewMode.INVALID && !mode);
		switch (viewMode)
		{
			case ViewMode.DESCRIPTION:
				titleLabel.text = Language.Get("MainMenu.Details");
				detailsLabel.text = heroType.Details();
				// Scrolls the details panel back to its start so new text is not shown at the
				// previous scroll offset.
				detailsPanel.ResetPosition();
				break;
			case ViewMode.ATTRIBUTES:
				titleLabel.text = Language.Get("MainMenu.Attributes");
				attributesBlock.Set(heroType, baseUnit);
				break;
			case ViewMode.ATTRIBUTES_NOT_AVAILABLE:
				titleLabel.text = Language.Get("MainMenu.Attributes");
				detailsLabel.text = Language.Get("Attributes.NotAvailable", "Hero");
				detailsPanel.ResetPosition();
				break;
			case ViewMode.INVALID:
				Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Invalid hero details mode.");
				break;
			default:
				break;
		}
	}
}
