// Stand-in for the hierarchical state machine package (FSM) that PlayerSM imports, which no
// registry here serves. Written from PlayerSM's and RollState's calls and comments:
// - the first state added is the start state, entered by Init;
// - OnLogic tries the transitions from any state (skipping one that leads to the active state),
//   then the active state's own; the first whose condition holds (a null condition always holds)
//   changes the state at once when it is forced or the active state needs no exit time, else the
//   active state gets OnExitRequest and is left only when it calls StateCanExit; then the active
//   state's OnLogic runs;
// - Trigger(name) tries the trigger transitions of that name in the same way.
using System;
using System.Collections.Generic;

namespace FSM
{
    public class StateBase<TStateId>
    {
        public bool needsExitTime;
        public TStateId name;
        public StateMachine<TStateId> fsm;

        public StateBase(bool needsExitTime)
        {
            this.needsExitTime = needsExitTime;
        }

        public virtual void Init() { }
        public virtual void OnEnter() { }
        public virtual void OnLogic() { }
        public virtual void OnExit() { }
        public virtual void OnExitRequest() { }
    }

    public class Transition<TStateId>
    {
        public TStateId from;
        public TStateId to;
        public bool forceInstantly;
        readonly Func<Transition<TStateId>, bool> condition;

        public Transition(TStateId from, TStateId to, Func<Transition<TStateId>, bool> condition = null, bool forceInstantly = false)
        {
            this.from = from;
            this.to = to;
            this.condition = condition;
            this.forceInstantly = forceInstantly;
        }

        public bool ShouldTransition() => condition == null || condition(this);
    }

    public class StateMachine<TStateId> : StateBase<TStateId>
    {
        readonly Dictionary<TStateId, StateBase<TStateId>> states = new Dictionary<TStateId, StateBase<TStateId>>();
        readonly List<Transition<TStateId>> transitions = new List<Transition<TStateId>>();
        readonly List<Transition<TStateId>> fromAny = new List<Transition<TStateId>>();
        readonly List<(string trigger, Transition<TStateId> transition, bool any)> triggers = new List<(string, Transition<TStateId>, bool)>();
        StateBase<TStateId> startState;
        Transition<TStateId> pending;

        public StateMachine(bool needsExitTime = true) : base(needsExitTime) { }

        public StateBase<TStateId> ActiveState { get; private set; }

        public void AddState(TStateId name, StateBase<TStateId> state)
        {
            state.name = name;
            state.fsm = this;
            state.Init();
            states[name] = state;
            startState ??= state;
        }

        public void AddTransition(Transition<TStateId> transition) => transitions.Add(transition);
        public void AddTransitionFromAny(Transition<TStateId> transition) => fromAny.Add(transition);
        public void AddTriggerTransition(string trigger, Transition<TStateId> transition) => triggers.Add((trigger, transition, false));
        public void AddTriggerTransitionFromAny(string trigger, Transition<TStateId> transition) => triggers.Add((trigger, transition, true));

        public override void Init() => OnEnter();

        public override void OnEnter()
        {
            ActiveState = startState;
            ActiveState.OnEnter();
        }

        public override void OnLogic()
        {
            if (!TryAll(fromAny, true))
                TryAll(transitions, false);
            ActiveState.OnLogic();
        }

        public void Trigger(string trigger)
        {
            var any = new List<Transition<TStateId>>();
            var own = new List<Transition<TStateId>>();
            foreach (var t in triggers)
                if (t.trigger == trigger) (t.any ? any : own).Add(t.transition);
            if (!TryAll(any, true))
                TryAll(own, false);
        }

        /// <summary>Called by a state that needs exit time: a pending transition is carried out now.</summary>
        public void StateCanExit()
        {
            if (pending != null) ChangeState(pending.to);
        }

        bool TryAll(List<Transition<TStateId>> list, bool any)
        {
            foreach (Transition<TStateId> t in list)
            {
                bool applies = any ? !Equals(t.to, ActiveState.name) : Equals(t.from, ActiveState.name);
                if (applies && t.ShouldTransition())
                {
                    if (t.forceInstantly || !ActiveState.needsExitTime)
                    {
                        ChangeState(t.to);
                        return true;
                    }
                    pending = t;
                    ActiveState.OnExitRequest();
                    return true;
                }
            }
            return false;
        }

        void ChangeState(TStateId name)
        {
            pending = null;
            ActiveState.OnExit();
            ActiveState = states[name];
            ActiveState.OnEnter();
        }
    }
}
