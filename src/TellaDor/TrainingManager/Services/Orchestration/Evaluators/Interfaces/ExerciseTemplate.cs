/*
 * Holds the exercise being described; the field starts null.
 */
namespace TellaDor.TrainingManager.Services.Orchestration.Evaluators.Interfaces
{
    public class ExerciseTemplate
    {
        public TrainingManagerExercise TrainingManagerExercise;
    }
}
