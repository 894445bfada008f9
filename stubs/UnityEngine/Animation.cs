// Stand-in for Unity's UnityEngine.Animation, AnimationState and AnimationClip (no real engine or
// art here): a clip is a name and a length, and playing it lasts that long in scaled time.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        [SerializeField]
        internal List<AnimationClip> clips = new List<AnimationClip>();

        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private AnimationState playing;

        public bool isPlaying
        {
            get { return playing != null && playing.time < playing.length; }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    var clip = GetClip(name);
                    if (clip == null)
                    {
                        return null;
                    }
                    state = states[name] = new AnimationState(clip);
                }
                return state;
            }
        }

        public AnimationClip GetClip(string name)
        {
            return clips.Find(c => c.name == name);
        }

        public bool Play()
        {
            // Plays the first listed clip, where Unity's Play() plays the default clip set as
            // Animation.clip.
            return clips.Count > 0 && Play(clips[0].name);
        }

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                Debug.Log(string.Format("The animation state {0} could not be played because it couldn't be found!", animation));
                return false;
            }
            // The state always rewinds to 0, where Unity leaves an animation that is already
            // playing at its current time.
            state.time = 0f;
            playing = state;
            return true;
        }

        public void Stop()
        {
            // The state's time is left where it was, where Unity's Stop also rewinds it.
            playing = null;
        }

        private void Update()
        {
            if (playing != null)
            {
                playing.time += Time.deltaTime;
                if (playing.time >= playing.length)
                {
                    playing = null;
                }
            }
        }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
        }

        public AnimationClip clip { get; private set; }

        public string name
        {
            get { return clip.name; }
        }

        public float length
        {
            get { return clip.length; }
        }

        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; internal set; }
    }
}
