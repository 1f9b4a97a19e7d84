using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Game.Tests {
    /// <summary>
    /// One launch of the program: the tests, the game and the stand-ins loaded anew, so every
    /// static starts as when the program starts.
    /// </summary>
    internal sealed class Launch : AssemblyLoadContext {
        private static readonly string[] own = { "Game.Tests", "Game", "UnityEngine", "Steamworks", "Pathfinding", "fastJSON", "iTween" };

        internal static bool inLaunch => GetLoadContext(typeof(Launch).Assembly) != Default;

        private Launch() : base(true) {
        }

        protected override Assembly Load(AssemblyName name) {
            return Array.IndexOf(own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }

        /// <summary>
        /// Outside a launch: runs the calling test again in a new launch and answers true. Inside
        /// one: false, and the test goes on.
        /// </summary>
        internal static bool Fresh(object test, object[] args = null, [CallerMemberName] string method = null) {
            if (inLaunch) {
                return false;
            }
            Run(test, method, args);
            return true;
        }

        /// <summary>
        /// Runs the test's method in a new launch of the program.
        /// </summary>
        internal static void Run(object test, string method, params object[] args) {
            var launch = new Launch();
            var type = launch.LoadFromAssemblyName(new AssemblyName("Game.Tests")).GetType(test.GetType().FullName);
            try {
                type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Activator.CreateInstance(type), args);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            } finally {
                launch.Unload();
            }
        }
    }
}
