// Stand-in for Unity's coroutine yields and asynchronous operations (no real engine here): an
// operation finishes after a set number of frames, its progress rising to 0.9 before the end.
using System;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly System.Collections.IEnumerator routine;
        internal object waitingFor;
        internal int waitFrame;
        internal bool waitSetAtEndOfFrame;
        internal float waitUntil;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly bool isLevelLoad;
        internal Action finish;
        private int framesLeft;

        internal AsyncOperation(int frames, bool isLevelLoad = false)
        {
            framesLeft = frames;
            this.isLevelLoad = isLevelLoad;
            Engine.operations.Add(this);
        }

        public bool isDone { get; private set; }

        public float progress { get; private set; }

        /// <summary>
        /// Called once a frame; true when the operation has finished.
        /// </summary>
        internal bool Advance()
        {
            // Progress stays at 0.9 on every frame but the last, where Unity reports the share
            // actually loaded; with a count of 1 the operation finishes on its first frame.
            if (--framesLeft > 0)
            {
                progress = 0.9f;
                return false;
            }
            if (finish != null)
            {
                finish();
            }
            progress = 1f;
            isDone = true;
            return true;
        }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest() : base(1)
        {
        }

        public Object asset { get; internal set; }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest() : base(2)
        {
        }

        public AssetBundle assetBundle { get; internal set; }
    }
}
