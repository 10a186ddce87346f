// Stand-in for Unity's Timeline player (UnityEngine.Playables.PlayableDirector): once played, it
// raises stopped with itself after its duration of game time.
using System;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public double duration;
        double time = -1;

        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            time = 0;
        }

        internal override void Advance()
        {
            if (time < 0)
            {
                return;
            }
            time += Time.deltaTime;
            if (time >= duration - 1e-6)
            {
                time = -1;
                stopped?.Invoke(this);
            }
        }
    }
}
