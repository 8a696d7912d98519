using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    public interface ICoroutineService
    {
        void StartCoroutine(object owner, IEnumerator<float> coroutine);
    }

    // Runs float coroutines on their owner frame by frame: each value yielded is the time to wait (0: the next frame).
    public class CoroutineService : ICoroutineService
    {
        public void StartCoroutine(object owner, IEnumerator<float> coroutine)
        {
            ((MonoBehaviour)owner).StartCoroutine(Run(coroutine));
        }

        private static IEnumerator Run(IEnumerator<float> coroutine)
        {
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current > 0f ? new WaitForSeconds(coroutine.Current) : null;
            }
        }
    }
}
