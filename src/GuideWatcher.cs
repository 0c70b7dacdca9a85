/*
 * Watches the system Guide overlay through one show-and-hide cycle and raises a callback when it
 * closes. Update has to be polled each frame: it waits for the Guide to appear, then for it to
 * disappear, invokes the callback once with a null sender, and afterwards does nothing.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;

namespace Plank
{
    class GuideWatcher
    {
        private GuideState m_GuideState;
        private event EventHandler<EventArgs> m_CallBack;

        public GuideWatcher(EventHandler<EventArgs> CallBack)
        {
            m_GuideState = GuideState.WaitingForGuideUp;
            m_CallBack = CallBack;
        }

        public void Update()
        {
            switch (m_GuideState)
            {
                case GuideState.WaitingForGuideUp:
                    if (Guide.IsVisible)
                    {
                        m_GuideState = GuideState.WaitingForGuideDown;
                    }
                    break;


                case GuideState.WaitingForGuideDown:
                    if (!Guide.IsVisible)
                    {
                        m_GuideState = GuideState.Complete;
                        m_CallBack(null, EventArgs.Empty);
                    }
                    break;

                default:
                    break;
            }

        }
    }
}
