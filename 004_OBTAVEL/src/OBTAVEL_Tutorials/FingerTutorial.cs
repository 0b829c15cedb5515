namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// An idle hint: the hint hand (FingerManager) shows the gesture until Hide or Stop, or until another hint takes the hand.
    /// </summary>
    public class FingerTutorial
    {
        private readonly FingerGesture gesture;

        public FingerTutorial(FingerGesture gesture)
        {
            this.gesture = gesture;
        }

        public bool IsPlaying
        {
            get { return FingerManager.Holds(this); }
        }

        public FingerTutorial SetLoops(int loops)
        {
            gesture.SetLoops(loops, gesture.loopType);
            return this;
        }

        public void Play()
        {
            gesture.Play(FingerManager.Take(this));
        }

        public void Show()
        {
            if (!IsPlaying)
                Play();
        }

        public void Hide()
        {
            FingerManager.Release(this);
        }

        public void Stop()
        {
            Hide();
        }
    }
}
