// A small working replacement for the camera-shake library EZCameraShake, written from the game's
// calls: each shake fades in and out, and CameraShaker adds them up into an offset of the camera.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public float Magnitude, Roughness;
        public float ScaleMagnitude = 1f;

        /// <summary>
        /// Drop the shake once it is at rest.
        /// </summary>
        public bool DeleteOnInactive;

        readonly bool oneOff;
        readonly float fadeOutTime;
        float fade, target, rate, tick;

        /// <summary>
        /// A lasting shake, at rest until it fades in.
        /// </summary>
        public CameraShakeInstance(float magnitude, float roughness)
        {
            Magnitude = magnitude;
            Roughness = roughness;
        }

        /// <summary>
        /// A one-off shake: fades in, then out, and is dropped.
        /// </summary>
        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime) : this(magnitude, roughness)
        {
            oneOff = DeleteOnInactive = true;
            this.fadeOutTime = fadeOutTime;
            StartFadeIn(fadeInTime);
        }

        /// <summary>
        /// 0 at rest, 1 at full strength.
        /// </summary>
        public float NormalizedFadeTime => fade;

        internal bool IsFinished => DeleteOnInactive && fade == 0 && target == 0;

        public void StartFadeIn(float fadeInTime)
        {
            FadeTo(1, fadeInTime);
        }

        public void StartFadeOut(float fadeOutTime)
        {
            FadeTo(0, fadeOutTime);
        }

        void FadeTo(float value, float seconds)
        {
            target = value;
            if (seconds > 0)
                rate = 1 / seconds;
            else
                fade = value;
        }

        internal Vector3 UpdateShake(float deltaTime)
        {
            fade = Mathf.MoveTowards(fade, target, rate * deltaTime);
            if (oneOff && fade == 1)
                StartFadeOut(fadeOutTime);
            tick += deltaTime * Roughness;
            var noise = new Vector3((float)Math.Sin(tick), (float)Math.Sin(tick * 1.3 + 1), (float)Math.Sin(tick * 1.7 + 2));
            return noise * (Magnitude * ScaleMagnitude * fade);
        }
    }

    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance { get; private set; }
        public readonly List<CameraShakeInstance> ShakeInstances = new List<CameraShakeInstance>();
        Vector3 restPosition;

        void Awake()
        {
            Instance = this;
            restPosition = transform.position;
        }

        void Update()
        {
            var offset = new Vector3();
            foreach (var shake in ShakeInstances)
                offset += shake.UpdateShake(Time.deltaTime);
            ShakeInstances.RemoveAll(s => s.IsFinished);
            transform.position = restPosition + offset;
        }

        public CameraShakeInstance Shake(CameraShakeInstance shake)
        {
            ShakeInstances.Add(shake);
            return shake;
        }

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) =>
            Shake(new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime));

        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            var shake = new CameraShakeInstance(magnitude, roughness);
            shake.StartFadeIn(fadeInTime);
            return Shake(shake);
        }
    }

    public static class CameraShakePresets
    {
        /// <summary>
        /// A short, sharp one-off shake.
        /// </summary>
        public static CameraShakeInstance Bump => new CameraShakeInstance(2.5f, 4f, 0.1f, 0.75f);
    }
}
