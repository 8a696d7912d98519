using TellaDor.TrainingManager.Services.Orchestration.Evaluators.Interfaces;
using UnityEngine;

namespace TellaDor
{
    // A step of the training manager: prepares the scene for an exercise.
    public abstract class BaseTrainingManagerStep : MonoBehaviour
    {
        public abstract void InitializeInScene(IExerciseConfiguration exerciseConfiguration);
    }
}
