// Stand-in for Unity (UnityEngine.ParticleSystem): renders nothing; keeps its playing and emitting state.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public bool isEmitting { get; private set; }

        public void Play()
        {
            isPlaying = true;
            isEmitting = true;
        }

        /// <summary>
        /// Both flags drop at once here; in Unity, Stop ends emission and isPlaying stays true
        /// until the live particles die out.
        /// </summary>
        public void Stop()
        {
            isPlaying = false;
            isEmitting = false;
        }
    }
}
