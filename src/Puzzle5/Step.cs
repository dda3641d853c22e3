/*
 * Two step kinds; LEFT_STEP is zero and thus the default.
 */
namespace Puzzle5
{
    public enum Step
    {
        LEFT_STEP,
        RIGHT_STEP
    }
}
