namespace VehicleDynamics
{
    public static class MathUtils
    {
        // Maps value linearly from [fromMin, fromMax] onto [toMin, toMax].
        public static float Scale(float value, float fromMin, float fromMax, float toMin, float toMax)
        {
            return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
        }
    }
}
