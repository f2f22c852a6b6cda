/*
 * Unit-checks shared utilities, each on a fresh World: a circular buffer, a semaphore, math and
 * vector extensions, coroutine yield instructions stepped by Engine, slot hotkey and number-key
 * parsing, and the first-person camera. The coroutine and camera tests advance time with
 * Engine.Step. Inputs come from enabled InputActions and simulated key presses, followed by
 * InputSystem.Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Entities.Input;
using Entities.Player;
using Fragment.DataStructures;
using Fragment.Extensions;
using Fragment.Extensions.CustomYieldInstructions;
using Scripts;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using V = UnityEngine.Vector3;
using V2 = UnityEngine.Vector2;

namespace Tests
{
    public class ToolsTests
    {
        /// <summary>
        /// Yields each wait in turn and raises Stage after each one finishes, so Stage counts the
        /// waits completed.
        /// </summary>
        private class Runner : MonoBehaviour
        {
            public int Stage;

            public IEnumerator Run(params IEnumerator[] waits)
            {
                foreach (IEnumerator wait in waits)
                {
                    yield return wait;
                    Stage++;
                }
            }
        }

        /// <summary>
        /// Pushes each character as a one-character string and returns the buffer so calls can
        /// chain.
        /// </summary>
        private static CircularBuffer<string> Push(CircularBuffer<string> b, string items)
        {
            foreach (char item in items)
            {
                b.Push(item.ToString());
            }
            return b;
        }

        [Fact]
        public void CircularBuffer_Rules()
        {
            World.Fresh();
            // With capacity 3, "ab" then one Pop leaves "b". Pushing "cd" gives "bcd", and pushing
            // "e" onto the full buffer drops the oldest, giving "cde".
            var b = Push(new CircularBuffer<string>(3), "ab");
            b.Pop();
            Assert.False(Push(b, "cd").IsEmpty);
            Assert.Equal("bcd", string.Concat(b));
            Assert.Equal("cde", string.Concat(Push(b, "e")));
            // "xyzw" into capacity 3 drops x, so Pop returns the oldest left, y. A Pop on the
            // emptied buffer throws.
            b = Push(new CircularBuffer<string>(3), "xyzw");
            Assert.Equal("y", b.Pop());
            Assert.Equal("zw", string.Concat(b));
            Assert.Equal(2, b.GetLength());
            b.Pop();
            b.Pop();
            Assert.Throws<InvalidOperationException>(() => b.Pop());
        }

        [Fact]
        public void Semaphore_NotBelowZero()
        {
            World.Fresh();
            var s = new Semaphore();
            // A Decrement at zero stays at zero, so one Increment is enough to make it active.
            s.Decrement();
            s.Increment();
            Assert.True(s.IsActive());
            s.Decrement();
            Assert.False(s.IsActive());
        }

        [Fact]
        public void Extensions_MathAndVectors()
        {
            World.Fresh();
            // NegativeMod gives a non-negative result: -1 mod 5 is 4 where % gives -1.
            // Approximately includes the tolerance edge (0.5 passes, 0.6 fails). Vectors 90° apart
            // fail IsSameDirection with an 89° limit. The perpendicular of forward at angle 90 is
            // down.
            Assert.All(new[]
            {
                (-1).NegativeMod(5) == 4 && 7.NegativeMod(5) == 2,
                1f.Approximately(1.5f, 0.5f) && !1f.Approximately(1.6f, 0.5f),
                1f.IsSameDirection(1.00001f) && !1f.IsSameDirection(1.001f),
                V.one.Approximately(V.one * 1.0000001f) && !V.one.Approximately(V.one * 1.01f),
                (V.right * 2).IsSameDirection(V.right) && !V.right.IsSameDirection(V.up, 89),
                (V2.up * 3).IsSameDirection(V2.up) && !V2.right.IsSameDirection(V2.up, 89),
                new V(5, 6, 7) == V.zero.WithX(5).WithY(6).WithZ(7),
                new V2(5, 6) == V2.zero.WithX(5).WithY(6),
                V.down == VectorExtensions.GetPerpendicularVectorWithAngle(V.forward * 2, 90),
                V.right == VectorExtensions.GetPerpendicularVectorWithAngle(V.up, 0),
                -V.right == VectorExtensions.GetPerpendicularVectorWithAngle(V.down, 0)
            }, Assert.True);
        }

        [Fact]
        public void YieldInstructions()
        {
            World.Fresh();
            var progress = new List<float>();
            var action = new InputAction(binding: "<Keyboard>/e");
            action.Enable();
            var r = new GameObject("r").AddComponent<Runner>();
            r.StartCoroutine(r.Run(new WaitForSecondsCallback(0.1f, progress.Add), new WaitForInput(action)));
            // The 0.1 s wait is still running after 2 steps and over after 8 more. The callback
            // reported 1 exactly once.
            Engine.Step(2);
            Assert.Equal(0, r.Stage);
            Engine.Step(6);
            Assert.Equal(1, r.Stage);
            Assert.Single(progress, 1f);
            // One step after e is pressed, WaitForInput completes.
            Keyboard.current.Press("e");
            Engine.Step();
            Assert.Equal(2, r.Stage);
        }

        [Theory]
        [InlineData("<Keyboard>/3", 2)]
        [InlineData("<Gamepad>/dpad/left", 0)]
        [InlineData("<Gamepad>/dpad/up", 1)]
        [InlineData("<Gamepad>/dpad/right", 2)]
        [InlineData("<Gamepad>/dpad/down", 3)]
        [InlineData("<Gamepad>/buttonSouth", -1)]
        public void ParseSlotHotkey(string binding, int slot)
        {
            World.Fresh();
            var action = new InputAction(binding: binding);
            action.Enable();
            InputAction.CallbackContext context = default;
            action.performed += c => context = c;
            (binding[1] == 'G' ? (InputDevice)Gamepad.current : Keyboard.current).Press(binding.Split('/')[^1]);
            InputSystem.Update();
            Assert.Equal(slot, InputManager.ParseSlotHotkey(context));
        }

        [Fact]
        public void GetNumberKeyDown_Lowest()
        {
            World.Fresh();
            Keyboard.current.Press("5");
            Keyboard.current.Press("2");
            InputSystem.Update();
            // With 5 and 2 pressed in one update, the lowest key is reported, zero-based as 1. On
            // the next update nothing is newly down and key is -1.
            Assert.True(InputHelper.GetNumberKeyDown(out int key) && key == 1);
            InputSystem.Update();
            Assert.False(InputHelper.GetNumberKeyDown(out key) || key != -1);
        }

        [Fact]
        public void FirstPersonCamera_LookAndRecoil()
        {
            World.Fresh();
            var body = new GameObject("b").AddComponent<Rigidbody>();
            var c = new GameObject("c").AddComponent<FirstPersonCameraController>();
            object[] f = { "_Body", body, "_AngleLimits", new V2(-30, 10), "_MaxRecoilAngle", 5f, "_RecoilRecovery", 10f, "_RecoilSmoothing", 0.05f };
            // The array holds name/value pairs, so the index steps by 2 to set each private field
            // by reflection.
            for (int i = 0; i < 10; i += 2)
            {
                c.GetType().GetField((string)f[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(c, f[i + 1]);
            }
            // DeltaAngle maps the 0–360 Euler x into -180–180, so pitch below the horizon reads
            // negative.
            float Pitch() => Mathf.DeltaAngle(0, c.transform.localEulerAngles.x);
            c.LookInputSensitivity = 100;
            c.LookInputDirection = V2.one;
            Engine.Step(20);
            Assert.Equal(40, body.rotation.eulerAngles.y, 2);
            // After 20 steps of full input, yaw has reached 40 and pitch is held at the -30 lower
            // limit.
            Assert.Equal(-30, Pitch(), 2);
            c.LookInputDirection = V2.zero;
            c.AddRecoil(100);
            float min = 0;
            for (int i = 0; i < 100; i++)
            {
                Engine.Step();
                min = Math.Min(min, Pitch());
            }
            // Recoil of 100 pushes pitch at most between 3 and 5 degrees past the limit, in line
            // with the 5° max recoil, then it recovers to -30.
            Assert.InRange(min, -35f, -33f);
            Assert.Equal(-30, Pitch(), 1);
        }
    }
}
