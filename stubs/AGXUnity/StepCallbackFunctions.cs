// Stand-in for AGX Dynamics for Unity (AGXUnity.StepCallbackFunctions): the callbacks around a step.
namespace AGXUnity
{
    public class StepCallbackFunctions
    {
        public delegate void StepCallbackDef();

        public StepCallbackDef PreStepForward;
        public StepCallbackDef PostStepForward;
    }
}
