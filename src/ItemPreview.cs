/*
 * Fills a preview panel from an ICustomizationItems item: name, rarity label, description,
 * required-level rank, icon, glow and one slider per characteristic. Each PreviewItem call
 * destroys the sliders made by the previous call, then clones the hidden template slider into the
 * scroll area for every field flagged for UI. The list of sliders is the only state kept between
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ItemPreview : MonoBehaviour {

	[SerializeField]
	private Text mItemName = null;

	[SerializeField]
	private Text mItemDescription = null;

	[SerializeField]
	private Image mItemIcon = null;

	[SerializeField]
	private Image mItemGlow = null;

	[SerializeField]
	private Text mRequiredLevel = null;

	[SerializeField]
	private Image mRequiredLevelIcon = null;

	[SerializeField]
	private Text mRarityType = null;


	[SerializeField]
	private RectTransform mParametricSlidersScroll = null;

	[SerializeField]
	private ParametricSlider mParametricSliderReference = null;

	private List<ParametricSlider> mParametricSliders;

	public void PreviewItem( ICustomizationItems item )
	{
		ItemRarity rarity = item.GetRarity();
		// Set name.
		mItemName.text = item.GetLocalizedName().ToUpper();
		// The rarity label is rich text, wrapped in a color tag built from the rarity's color
		// string.
		mRarityType.text = "<color="+ItemRarityMethods.GetColorString(rarity)+">"+ItemRarityMethods.GetLocalization(rarity).ToUpper()+"</color>";
		mItemDescription.text = item.GetLocalizedDescription();

		string requireLevelText = string.Empty;

		int _requireLevel = item.GetRequiredLevel();
		// The level number is always written, but the rank icon only shows for a level above zero.
		bool _showRank = _requireLevel > 0;
		requireLevelText = _requireLevel.ToString();

		mRequiredLevelIcon.sprite = ShopUtilities.GetPlayerLevelRankIcon( _requireLevel );

		mRequiredLevel.text = requireLevelText;
		mRequiredLevelIcon.gameObject.SetActive(_showRank);

		// Set icon.
		mItemIcon.sprite = item.GetIcon ();

		// Set glow.
		mItemGlow.color = ItemRarityMethods.GetColor(rarity)/2;


		//Setup sliders
		mParametricSliderReference.gameObject.SetActive(false);

		// The list is created on the first call; on later calls, last preview's slider objects are
		// destroyed so sliders don't pile up.
		if (mParametricSliders == null)
			mParametricSliders = new List<ParametricSlider>();
		else
		{
			if (mParametricSliders.Count>0)
				foreach (var _element in mParametricSliders)
					GameObject.Destroy (_element.gameObject);
			mParametricSliders.Clear();
		}


		CharactiristicsHolder holder = item.GetCharacteristicsHolder();
		// With no holder the method returns after clearing, so the panel shows no sliders.
		if (holder == null)
			return;

		foreach ( CharactiristicField field in holder.GetAllFields() )
		{
			if (!field.GetShowUI() )
				continue;

			// Clones are parented under the scroll, and SetParent with false keeps the clone's
			// local layout values rather than its world position.
			ParametricSlider tempSlider = GameObject.Instantiate (mParametricSliderReference, mParametricSlidersScroll);


			tempSlider.transform.SetParent (mParametricSlidersScroll, false);

			string fieldId = field.GetId();

			string _descriptionValue = string.Empty;
			float characteristicValue = field.GetValue();
			CharactiristicFieldValueType characteristicValueType = field.GetValueType();
			switch (characteristicValueType)
			{
			case CharactiristicFieldValueType.PROCENT:
				// A PROCENT value is shifted down by one, so a stored 1.25 becomes 0.25, and its
				// description gets a "+" prefix.
				characteristicValue-=1;
				_descriptionValue = "+";
				break;
			default:
				break;
			}

				

			tempSlider.SetupCustomIcon( SpriteUtilities.LoadSprite(fieldId, "ParametricSlidersIco/"));

			tempSlider.Setup(fieldId
							, 0
							, field.GetMaxPossibleValue()
							, CharactiristicFieldValueTypeMethods.GetMultiply( characteristicValueType )
							, CharactiristicFieldValueTypeMethods.GetSymbool( characteristicValueType )
							,_descriptionValue );

			tempSlider.SetTargetValue( characteristicValue );
			// The template was deactivated above, so each clone must be switched on here.
			tempSlider.gameObject.SetActive(true);

			mParametricSliders.Add(tempSlider);
		}
	
	}

	private void Start () {
	
	}
	
	private void Update () {
	
	}
}
