/*
 * Coroutine yield instruction that waits a fixed span of scaled time counted from construction. On
 * each keepWaiting check it passes progress from 0 to 1 to an optional callback.
 */
using System;
using UnityEngine;

namespace Fragment.Extensions.CustomYieldInstructions
{
    public class WaitForSecondsCallback : CustomYieldInstruction
    {
        private float          _duration;
        private Action<float>  _updateCallback;
        private float          _startTime;

        public override bool keepWaiting
        {
            get
            {
                float elapsed = Time.time - _startTime;
                
                // With a 2-second duration, a check 0.5 s in reports 0.25. The callback runs
                // before the finish test, so the final check reports 1.
                _updateCallback?.Invoke(Mathf.Clamp01(elapsed / _duration));
                
                return Time.time < _startTime + _duration;
            }
        }

        public WaitForSecondsCallback(float time, Action<float> callback = null)
        {
            _duration       = time;
            _updateCallback = callback;
            _startTime      = Time.time;
        }
    }
}
