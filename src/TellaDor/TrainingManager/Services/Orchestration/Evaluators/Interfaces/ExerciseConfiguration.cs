namespace TellaDor.TrainingManager.Services.Orchestration.Evaluators.Interfaces
{
    public interface IExerciseConfiguration
    {
        ExerciseTemplate ExerciseTemplate { get; }
    }

    // The configuration of the exercise being run.
    public class ExerciseConfiguration : IExerciseConfiguration
    {
        public ExerciseTemplate ExerciseTemplate { get; set; }
    }
}
