/*
 * A scene offer that never shows a scene itself but uses scene changes to switch the screen's
 * sleep timeout. Derived classes list the scenes that must keep the screen awake. A switch into
 * one of them sets never-sleep, and any other switch sets a 60-second timeout. IsValid and IsEmpty
 * also set the timeout as a side effect: an empty list restores normal sleep, and
 * IsNeverSleepScreen forces never-sleep.
 */
using System;
using System.Collections.Generic;
using Languages;
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    public abstract class SleeplessSceneBaseOffer : ISceneOffer
    {
        public abstract HashSet<string> ScenesList();

        public int priority
        {
            get { return 80; }
        }

        public virtual bool IsNeverSleepScreen()
        {
            return false;
        }

        public bool IsValid()
        {
            // With no scenes listed the offer reports itself invalid and also resets the screen to
            // the 60-second timeout.
            if (ScenesList() == null || ScenesList().Count == 0)
            {
                SetSleepTimeout(false);
                return false;
            }
            return true;
        }

        public bool IsEmpty()
        {
            if (IsNeverSleepScreen())
            {
                SetSleepTimeout(true);
                return true;
            }
            return false;
        }

        public OfferReply TryShow(string current_scene, string target_scene)
        {
            // Reloading the same scene leaves the current timeout untouched.
            if (target_scene != current_scene)
            {
                SetSleepTimeout(IsNotSleep(target_scene));
            }
            // Always declines with NopeDok, since the offer only changes the sleep timeout.
            return OfferReply.NopeDok;
        }

        public virtual bool IsNotSleep(string target_scene)
        {
            return ScenesList().Contains(target_scene);
        }

        public static void SetSleepTimeout(bool neverSleep)
        {
            // Screen.sleepTimeout takes seconds, so the screen dims after one idle minute outside
            // the listed scenes.
            Screen.sleepTimeout = neverSleep ? SleepTimeout.NeverSleep : 60;
        }

        ICollection<string> ISceneOffer.ScenesList()
        {
            return ScenesList();
        }

        public string OfferScene()
        {
            return null;
        }
    }
}
