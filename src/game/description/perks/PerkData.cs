/*
 * Reads a perk's price, preceding perk, image, mini image and link text. Each name in "effects" is
 * resolved to an EffectData through DataRepo.effectCollection as the perk is built, so the effect
 * collection must be loaded before any perk. prevPerk stays a plain key and is not resolved here.
 */
using System.Collections.Generic;
using TalteRel.common;
using Assets.game.description._base;
using Assets.game.description.effect;
namespace Assets.game.description.perks
{
	public class PerkData : ViewData
	{
		public PerkData(RawNode node)
			: base(node)
		{
			price = node.GetInt("price", 0);
			prevPerk = node.GetString("prev_perk", string.Empty);
			image = node.GetString("image", string.Empty);
			miniImage = node.GetString("mini_image", string.Empty);
			foreach (var item in node.GetStringArray("effects"))
			{
				var data = DataRepo.effectCollection[item];
				effects.Add(data);
			}
			linkText = node.GetString("link_text", string.Empty);
		}

		/// <summary>
		/// Initialised at declaration, so the list is empty, not null, when no effects are listed.
		/// </summary>
		public List<EffectData> effects = new List<EffectData>();

		public int price { get; private set; }

		public string prevPerk { get; private set; }

		public string image { get; private set; }

		public string miniImage { get; private set; }

		public string linkText { get; private set; }
	}

	public class PerkDataCollection : ViewDataCollection<PerkData>
	{
		public PerkDataCollection(RawNode node)
			: base(node)
		{
		}

		protected override PerkData Factory(string key)
		{
			return new PerkData(node.GetNode(key, '/'));
		}
	}
}
