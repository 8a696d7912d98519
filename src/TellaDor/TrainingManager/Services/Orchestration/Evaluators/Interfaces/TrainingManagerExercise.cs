/*
 * Lists the assets of a training exercise; the list starts empty rather than null.
 */
using System.Collections.Generic;

namespace TellaDor.TrainingManager.Services.Orchestration.Evaluators.Interfaces
{
    public class TrainingManagerExercise
    {
        public List<global::TrainingManager.TMAsset> Assets = new List<global::TrainingManager.TMAsset>();
    }
}
