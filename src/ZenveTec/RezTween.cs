using System;

namespace ZenveTec
{
    /// <summary>
    /// Handle of a delayed call; Destroy cancels the call if it has not run yet.
    /// </summary>
    public class RezTween
    {
        private bool destroyed;

        public static RezTween DelayedCall(float delay, Action action)
        {
            RezTween handle = new RezTween();
            LeanTween.delayedCall(delay, () =>
            {
                if (!handle.destroyed)
                {
                    action();
                }
            });
            return handle;
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }
}
