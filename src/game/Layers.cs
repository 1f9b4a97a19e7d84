/*
 * Named indexes of Unity physics layers. Unity allows layers 0 to 31, so SURFACE at 31 is the
 * highest. AppStart uses most of these names to build the 2D collision matrix, and they must match
 * the layer indexes that objects are assigned.
 */
namespace Assets.game {
	static internal class Layers {
		public const int DEFAULT = 0;
		public const int TRANSPARENT_FX = 1;
		/// <summary>
		/// Indexes 2 to 8 have no names here.
		/// </summary>
		public const int WHEEL = 9;
		public const int DROPPED_ITEM = 10;
		public const int SHOP_GOODS = 11;
		public const int DROP_COLLIDER = 12;
		public const int BODY_ENEMY_COLLIDER = 13;
		public const int BODY_ALLY_COLLIDER = 14;
		public const int RICHOCHET_COLLIDER = 15;
		public const int PEDESTAL = 16;
		public const int CHEST = 17;
		public const int PORTAL = 18;
		public const int PORTAL_HUB = 19;
		public const int ALLY_COLLIDER = 20;
		public const int ENEMY_COLLIDER = 21;
		public const int BULLET_COLLIDER = 22;
		public const int WALL_COLLIDER = 23;
		public const int WALL_WALKER = 24;
		public const int SURFACE_WALKER = 25;
		public const int ENEMY_BULLET_COLLIDER = 26;
		public const int ALLY_BULLET_COLLIDER = 27;
		public const int BULLET = 28;
		public const int ALLY_BULLET = 29;
		public const int ENEMY_BULLET = 30;
		public const int SURFACE = 31;
	}
}
