// Stand-in for the InControl input plug-in. It is not the real library: there are no game pads here, so the
// host attaches InputDevice objects through InputManager.AttachDevice/DetachDevice and feeds their controls
// with SetValue. Like the engine's fed input, a change is for the next frame: WasPressed/WasReleased hold only
// in the frame (Time.frameCount) that follows the feed. Vibration moves nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public static class InputManager
    {
        private static readonly List<InputDevice> _devices = new List<InputDevice>();

        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;

        // The app ends with its pads unplugged; a new run has no devices and no listeners yet.
        internal static void Reset()
        {
            foreach (InputDevice device in _devices.ToArray())
            {
                DetachDevice(device);
            }
            OnDeviceAttached = null;
            OnDeviceDetached = null;
        }

        public static ReadOnlyCollection<InputDevice> Devices
        {
            get { return _devices.AsReadOnly(); }
        }

        public static void AttachDevice(InputDevice device)
        {
            _devices.Add(device);
            if (OnDeviceAttached != null)
            {
                OnDeviceAttached(device);
            }
        }

        public static void DetachDevice(InputDevice device)
        {
            if (_devices.Remove(device) && OnDeviceDetached != null)
            {
                OnDeviceDetached(device);
            }
        }
    }

    public class InputDevice
    {
        public string Name { get; private set; }
        public Guid GUID { get; private set; }

        public InputControl Action1 { get; private set; }
        public InputControl Action2 { get; private set; }
        public InputControl Action3 { get; private set; }
        public InputControl Action4 { get; private set; }
        public InputControl LeftBumper { get; private set; }
        public InputControl RightBumper { get; private set; }
        public InputControl Command { get; private set; }
        public InputControl RightStickX { get; private set; }
        public InputControl RightStickY { get; private set; }
        public TwoAxisInputControl Direction { get; private set; }

        private readonly InputControl[] _buttons;

        public InputDevice(string name)
        {
            Name = name;
            GUID = Guid.NewGuid();
            Action1 = new InputControl();
            Action2 = new InputControl();
            Action3 = new InputControl();
            Action4 = new InputControl();
            LeftBumper = new InputControl();
            RightBumper = new InputControl();
            Command = new InputControl();
            RightStickX = new InputControl();
            RightStickY = new InputControl();
            Direction = new TwoAxisInputControl();
            _buttons = new InputControl[] { Action1, Action2, Action3, Action4, LeftBumper, RightBumper, Command };
        }

        public bool AnyButtonWasPressed
        {
            get { return Array.Exists(_buttons, b => b.WasPressed); }
        }

        public bool AnyButtonWasReleased
        {
            get { return Array.Exists(_buttons, b => b.WasReleased); }
        }

        public void Vibrate(float intensity)
        {
        }

        public void StopVibration()
        {
        }
    }

    public class OneAxisInputControl
    {
        private float _value;
        private int _changedFrame = -1;

        public bool IsPressed
        {
            get { return _value != 0f; }
        }

        public bool WasPressed
        {
            get { return IsPressed && _changedFrame == Time.frameCount; }
        }

        public bool WasReleased
        {
            get { return !IsPressed && _changedFrame == Time.frameCount; }
        }

        // Host hook: 1 presses a button and 0 releases it; a stick axis takes -1..1.
        public void SetValue(float value)
        {
            if ((value != 0f) != IsPressed)
            {
                _changedFrame = Time.frameCount + 1;
            }
            _value = value;
        }

        public static implicit operator float(OneAxisInputControl control)
        {
            return control._value;
        }
    }

    public class InputControl : OneAxisInputControl
    {
    }

    public class TwoAxisInputControl
    {
        public float X { get; private set; }
        public float Y { get; private set; }

        // Host hook: the stick or pad direction, each axis -1..1.
        public void SetValue(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public class BindingSource
    {
    }

    public class BindingListenOptions
    {
    }
}
