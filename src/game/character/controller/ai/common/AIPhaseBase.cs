/*
 * Base for an AI phase, which owns three action lists over one shared AIWorkObject and runs them
 * in a fixed order each tick before its own Logic. Every service action is advanced first, then
 * the interrupt list in sequence mode. While an interrupt action remains, neither the normal
 * actions nor Logic run that tick. As the lists are walked, finished actions are ended, dropped
 * and removed. The Add methods turn away an already-done action by ending and dropping it at once
 * and returning null.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.unityEngine._base;

namespace Assets.game.character.controller.ai.common {
	public abstract class AIPhaseBase : DroppableItemBase {
		/// <summary>
		/// Основной алгоритм ИИ, осуществляется после всех действий из Actions
		/// </summary>
		public abstract void Logic();

		/// <summary>
		/// Сервисные действия, выполняющиеся все время (например поиск)
		/// </summary>
		protected readonly List<AIActionBase> serviceActions = new List<AIActionBase>();

		/// <summary>
		/// Прерывающие действия, выполняющиеся все время (например флипны)
		/// Такие действия обладают больше приоритетом выполнения, чем обычные
		/// </summary>
		protected readonly List<AIActionBase> interruptActions = new List<AIActionBase>();

		/// <summary>
		/// Действия для оболочки фазы
		/// </summary>
		protected readonly List<AIActionBase> actions = new List<AIActionBase>();

		protected AIPhaseBase(AIWorkObject data) {
			this.data = data;
		}

		public AIWorkObject data { get; private set; }
		public bool isDone { get; set; }

		/// <summary>
		/// Returns the first item in list order that is a T, or null when none matches or the list
		/// is empty.
		/// </summary>
		protected T FindAction<T>(List<AIActionBase> list) where T : class {
			foreach(var item in list) {
				if(item is T)
					return item as T;
			}
			return null;
		}

		public AIActionBase AddAction(AIActionBase action) {
			if(action.isDone) {
				action.CallEnd();
				action.Drop();
				return null;
			}

			actions.Add(action);
			return action;
		}

		/// <summary>
		/// The action is ended and dropped even if it is not in this list; in that case List.Remove
		/// just returns false.
		/// </summary>
		public void RemoveAction(AIActionBase action) {
			if(action == null) return;
			action.CallEnd();
			action.Drop();
			actions.Remove(action);
		}

		public AIActionBase AddServiceAction(AIActionBase action) {
			if(action.isDone) {
				action.CallEnd();
				action.Drop();
				return null;
			}

			serviceActions.Add(action);
			return action;
		}

		public void RemoveServiceAction(AIActionBase action) {
			if(action == null) return;
			action.CallEnd();
			action.Drop();
			serviceActions.Remove(action);
		}

		/// <summary>
		/// Puts newAction just ahead of currentAction so the sequential pass reaches it first; a
		/// currentAction that is not in the list sends it to the front. A done action is not
		/// filtered here, and the next pass ends and drops it.
		/// </summary>
		public AIActionBase InsertInterruptActionBefore(AIActionBase newAction, AIActionBase currentAction) {
			int index = interruptActions.IndexOf(currentAction);
			interruptActions.Insert(index == -1 ? 0 : index, newAction);
			return newAction;
		}

		public AIActionBase AddInterruptAction(AIActionBase action) {
			if(action.isDone) {
				action.CallEnd();
				action.Drop();
				return null;
			}

			interruptActions.Add(action);
			return action;
		}

		public void RemoveInterruptAction(AIActionBase action) {
			if(action == null) return;
			action.CallEnd();
			action.Drop();
			interruptActions.Remove(action);
		}

		/// <summary>
		/// Обновить действия
		/// </summary>
		/// <param name="sequence">true - значит, что завершать действия будем последовательно, перезахватывая обновившиеся действия, false - пытаться все обновить</param>
		/// <returns>true - всегда при последовательности, в няходились ли обновляемые действия</returns>
		protected bool UpdateActions(List<AIActionBase> list, bool sequence) {
			// x only advances past a live action, because after RemoveAt the next item has slid
			// into x. In sequence mode [done A, live B, C] ends A, updates B and returns true
			// without touching C. In that mode false comes back only when the list has emptied.
			for(int x = 0; x < list.Count;) {
				if(list[x].isDone) {
					list[x].CallEnd();
					list[x].Drop();
					list.RemoveAt(x);
				} else {
					list[x].Update();
					if(sequence) return true;
					x++;
				}
			}
			return list.Count > 0;
		}

		public void Update() {
			UpdateActions(serviceActions, false);
			if(UpdateActions(interruptActions, true)) return;
			UpdateActions(this.actions, false);
			Logic();
		}

		#region Bugfix

		public virtual void OnLooseControl() {
			foreach(var action in this.interruptActions) action.OnLooseControl();
			foreach(var action in actions) action.OnLooseControl();
			foreach(var action in this.serviceActions) action.OnLooseControl();
		}

		public virtual void OnEnableControl() {
			foreach(var action in this.interruptActions) action.OnEnableControl();
			foreach(var action in actions) action.OnEnableControl();
			foreach(var action in this.serviceActions) action.OnEnableControl();
		}

		public override void Drop() {
			if(dropped) return;
			foreach(var offAction in this.serviceActions) offAction.Drop();
			foreach(var action in this.interruptActions) action.Drop();
			foreach(var action in actions) action.Drop();
			interruptActions.Clear();
			actions.Clear();
			serviceActions.Clear();
			base.Drop();
		}

		#endregion
	}
}
