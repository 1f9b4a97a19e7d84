/*
 * Counts live instances per runtime type, and also counts each instance under every ancestor type.
 * The constructor increments the counts and the finalizer decrements them, so a count drops only
 * after the garbage collector finalizes the object. For example, with B : A : ReferenceCounter,
 * creating one B raises the counts for B, A, ReferenceCounter and object by 1 each.
 */
using System;
using System.Collections.Generic;

namespace TalteRel.utils {
	public class ReferenceCounter {
		private readonly Type _type;

		private static readonly Dictionary<Type, int> references = new Dictionary<Type, int>();
		private static readonly object syncRoot = new object();

		public ReferenceCounter() {
			lock (syncRoot) {
				// Called in the base constructor, GetType still returns the most derived runtime
				// type.
				_type = GetType();

				if (!references.ContainsKey(_type)) {
					references.Add(_type, 0);
				}

				references[_type] = references[_type] + 1;

				foreach (Type baseType in GetBaseTypes(_type)) {
					if (!references.ContainsKey(baseType)) {
						references.Add(baseType, 0);
					}

					references[baseType] = references[baseType] + 1;
				}
			}
		}

		/// <summary>
		/// A type that was never instantiated returns 0 rather than throwing.
		/// </summary>
		public static int GetCount(Type type) {
			lock (syncRoot) {
				if (!references.ContainsKey(type)) {
					return 0;
				}

				return references[type];
			}
		}

		/// <summary>
		/// Walks up the BaseType chain as far as object, whose BaseType is null, which ends the
		/// loop.
		/// </summary>
		private IEnumerable<Type> GetBaseTypes(Type type) {
			Type baseType = type.BaseType;

			while (baseType != null) {
				yield return baseType;
				baseType = baseType.BaseType;
			}
		}

		~ReferenceCounter() {
			lock (syncRoot) {
				references[_type] = references[_type] - 1;

				foreach (Type baseType in GetBaseTypes(_type)) {
					references[baseType] = references[baseType] - 1;
				}
			}
		}
	}
}
