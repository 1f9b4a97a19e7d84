/*
 * Runs a one-shot text console in the HUD's Cheat field. The constructor shows and focuses the
 * field, raises the CHEAT event, and after 0.2 s hooks OnGUI into the legacy GUI loop. Pressing
 * Return while the field is focused raises CHEAT with false, runs Parse, hides the field, pauses,
 * and drops the instance 0.1 s later. Parse spawns an item when the text is an exact item id;
 * otherwise it compares the lowercased text against a fixed set of commands.
 */
using Assets.game.character.controller.ai;
using Assets.game.character.subCharacter;
using Assets.game.component.text;
using Assets.game.description;
using Assets.game.effect;
using Assets.game.factory;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine._base;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.game.section
{
	internal class Cheat : ControlLoopBehaviour
	{
		private readonly InputField field;
		/// <summary>
		/// Static, so it outlives each console instance and tracks whether the iddqd resist effect
		/// is currently applied.
		/// </summary>
		private static bool iddqd = false;

		public Cheat(GameObject hud)
		{
			field = hud.transform.Find("Cheat").GetComponent<InputField>();
			field.gameObject.SetActive(true);
			field.text = string.Empty;
			field.ActivateInputField();

			GEvent.Call("CHEAT", true);
			
			Timer.Create(0.2f, delegate
			{
				this.LoopOn(TalteRel.unityEngine.loop.Loops.LEGACY_GUI, this.OnGUI);
				this.Play();
			}, this);
		}

		void OnGUI()
		{
			// Keys are ignored while the field is not focused.
			if (!field.isFocused)
				return;

			if (Input.GetKeyDown(KeyCode.Return))
			{
				GEvent.Call("CHEAT", false);
				Parse();
				field.text = string.Empty;
				field.gameObject.SetActive(false);
				Pause();
				
				Timer.Create(0.1f, this.Drop, this);
			}
		}

		void Parse()
		{
			// The item check is case sensitive and runs first, so an item id equal to a command
			// wins over the command; empty text skips it and matches no command.
			if (!string.IsNullOrEmpty(field.text) && DataRepo.itemCollection.Exist(field.text))
			{
				var itemId = field.text;
				var charPosition = CharacterManager.GetView(Player.character).GetPosition();
				var constraint = new NNConstraint();
				constraint.walkable = true;
				// The item is placed at the walkable pathfinding node nearest the character.
				var nearestNode = AstarPath.active.GetNearest(charPosition, constraint);
				var nodePos = (Vector2)nearestNode.position;

				var item = FloorObjFactory.Build(DataRepo.itemCollection[itemId], charPosition, nodePos);
				item.Initialize();
				DropManager.Add(item);
			}
			else
			{
				if (field.text.ToLower() == "iddqd")
				{
                    if (!iddqd)
                    {
                        // Applies a constant resist effect keyed iddqd with power 1 and resist
                        // type any; RemoveConstant below uses the same key.
                        EffectUtil.ApplyConstant(Player.character, new CommonCharacterData(Player.character.subCharacter, null),
                        "resist", "iddqd", 1, new object[] { "power", 1, "resist_type", "any" });
                        iddqd = true;
                        FloatingTextUtil.Create("Immortality", Color.white, 200f, 1f, CharacterManager.GetView(Player.character).subCharacterView.mainObj);
                    }
                    else
                    {
                        FloatingTextUtil.Create("!Immortality", Color.white, 200f, 1f, CharacterManager.GetView(Player.character).subCharacterView.mainObj);
                        EffectUtil.RemoveConstant(Player.character, "resist", "iddqd"); 
                        iddqd = false;
                    }
				}

				if (field.text.ToLower() == "idkfa")
				{
					Player.character.useMana = !Player.character.useMana;
					// The text carries "!" when mana use is back on, so plain "Infinity rage"
					// means useMana was just turned off.
					FloatingTextUtil.Create(((!Player.character.useMana) ? string.Empty : "!") + "Infinity rage", Color.white, 200f, 1f, CharacterManager.GetView(Player.character).subCharacterView.mainObj);
				}

				if (field.text.ToLower() == "greed100")
				{
					Player.hub.ModifySoulsCount(100);
				}
				
				if (field.text.ToLower() == "greed500")
				{
					Player.hub.ModifySoulsCount(500);
				}
				
				if (field.text.ToLower() == "greed1000")
				{
					Player.hub.ModifySoulsCount(1000);
				}

				if (field.text.ToLower() == "killemall")
				{
					AIUtils.KillAllEnemy();
				}
			}
		}
	}
}
