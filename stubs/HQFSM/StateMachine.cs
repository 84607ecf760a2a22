// Stand-in for the HQFSM finite-state-machine library (outside code that no registry serves):
// a StateMachine keeping states by id, and the state base classes the game's states derive from.
using System.Collections.Generic;

namespace HQFSM
{
    /// <summary>A state known to a StateMachine by its id.</summary>
    public abstract class StateBase
    {
        public int ID { get; private set; }
        /// <summary>The machine this state was added to.</summary>
        public StateMachine machine;

        protected StateBase(int id) { ID = id; }

        /// <summary>Called when the machine enters this state.</summary>
        public virtual void OnEnter() { }
        /// <summary>Called on every StateMachine.Update while this is the current state.</summary>
        public virtual void OnStay() { }
        /// <summary>Called when the machine leaves this state for another.</summary>
        public virtual void OnExit() { }
    }

    /// <summary>A state that acts on an owner object (e.g. a Customer).</summary>
    public abstract class StateTemplate<T> : StateBase
    {
        public T owner;

        protected StateTemplate(int id, T owner) : base(id) { this.owner = owner; }
    }

    /// <summary>Holds states by id; one of them is current. The first state is entered at once.</summary>
    public class StateMachine
    {
        readonly Dictionary<int, StateBase> states = new Dictionary<int, StateBase>();

        public StateBase CurrentState { get; private set; }

        public StateMachine(StateBase beginState)
        {
            AddState(beginState);
            CurrentState = beginState;
            beginState.OnEnter();
        }

        /// <summary>Adds a state; a state with the same id replaces the earlier one.</summary>
        public void AddState(StateBase state)
        {
            state.machine = this;
            states[state.ID] = state;
        }

        /// <summary>Leaves the current state and enters the one with this id. Unknown ids and the
        /// current state's own id change nothing.</summary>
        public void TranslateState(int id)
        {
            if (!states.TryGetValue(id, out var next) || next == CurrentState) return;
            CurrentState?.OnExit();
            CurrentState = next;
            next.OnEnter();
        }

        /// <summary>Runs the current state once.</summary>
        public void Update()
        {
            CurrentState?.OnStay();
        }
    }
}
