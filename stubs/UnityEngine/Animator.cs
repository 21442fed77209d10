// Stand-in for the Unity engine: an Animator with named states, animation events (method names
// sent to the scripts on its object), a default state played on enable and integer parameters
// that select states.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public class State
        {
            public string name;
            public float length;
            public bool loop;
            public (float time, string method)[] events;
        }

        [SerializeField]
        internal List<State> m_States = new List<State>();
        [SerializeField]
        internal List<(string parameter, int value, string state)> m_Selects = new List<(string, int, string)>();
        public string defaultState;

        private readonly Dictionary<string, int> m_Integers = new Dictionary<string, int>();
        private State m_Current;
        private float m_StateTime;

        public string CurrentState
        {
            get { return m_Current == null ? null : m_Current.name; }
        }

        /// <summary>
        /// Gives the Animator a state (the host's part, as the controller asset would).
        /// </summary>
        public void AddState(string name, float length, bool loop, params (float time, string method)[] events)
        {
            m_States.Add(new State { name = name, length = length, loop = loop, events = events });
        }

        public void SelectState(string parameter, int value, string state)
        {
            m_Selects.Add((parameter, value, state));
        }

        public void Play(string stateName)
        {
            State state = m_States.Find(s => s.name == stateName);
            if (state == null)
            {
                Debug.LogWarning("Animator has no state " + stateName);
                return;
            }
            m_Current = state;
            m_StateTime = 0f;
        }

        // Only hash 0 is used by the scripts: it restarts the current state.
        public void Play(int stateNameHash)
        {
            if (m_Current == null && defaultState != null)
            {
                Play(defaultState);
            }
            m_StateTime = 0f;
        }

        public int GetInteger(string name)
        {
            return m_Integers.TryGetValue(name, out int value) ? value : 0;
        }

        public void SetInteger(string name, int value)
        {
            m_Integers[name] = value;
            foreach ((string parameter, int v, string state) in m_Selects)
            {
                if (parameter == name && v == value)
                {
                    Play(state);
                }
            }
        }

        internal override void EngineEnable()
        {
            if (defaultState != null)
            {
                Play(defaultState);
            }
        }

        // Fires the events whose time the state passes this frame; a looping state starts over.
        internal override void EngineUpdate(float dt)
        {
            State state = m_Current;
            if (state == null || (!state.loop && m_StateTime >= state.length))
            {
                return;
            }
            float from = m_StateTime;
            m_StateTime += dt;
            while (true)
            {
                float to = state.loop ? System.Math.Min(m_StateTime, state.length) : m_StateTime;
                foreach ((float time, string method) in state.events)
                {
                    if (time > from && time <= to && m_Current == state && m_Enabled)
                    {
                        Player.SendAll(gameObject, method);
                    }
                }
                if (!state.loop || m_StateTime < state.length || m_Current != state)
                {
                    return;
                }
                m_StateTime -= state.length;
                from = -1f;
            }
        }
    }
}
