using System;
using System.Collections.Generic;

namespace TalteRel.common.future {
    /// <summary>
    /// Each state has an enter handler, given the SetState argument, and a leave handler that may
    /// return a future; the next state is entered once that future ends (at once for null). A
    /// state without handlers is simply switched to.
    /// </summary>
    public class StateMachine<T> {
        private readonly Dictionary<T, Action<object>> enters = new Dictionary<T, Action<object>>();
        private readonly Dictionary<T, Func<IFuture>> leaves = new Dictionary<T, Func<IFuture>>();

        public T currentState { get; private set; }

        public StateMachine(T initialState) {
            currentState = initialState;
        }

        public void Add(T state, Action<object> enter, Func<IFuture> leave) {
            enters[state] = enter;
            leaves[state] = leave;
        }

        public bool Check(T state) {
            return EqualityComparer<T>.Default.Equals(currentState, state);
        }

        /// <summary>
        /// Setting the current state again does not leave it; it is only entered again.
        /// </summary>
        public void SetState(T state, object obj = null) {
            Func<IFuture> leave;
            IFuture leaveFuture = null;

            if (!Check(state) && leaves.TryGetValue(currentState, out leave) && leave != null) {
                leaveFuture = leave();
            }

            currentState = state;

            if (leaveFuture == null) {
                Enter(state, obj);
            }
            else {
                leaveFuture.AddListener(f => Enter(state, obj));
            }
        }

        private void Enter(T state, object obj) {
            Action<object> enter;

            if (enters.TryGetValue(state, out enter) && enter != null) {
                enter(obj);
            }
        }
    }
}
