// Stands in for Unity Standard Assets' CrossPlatformInputManager: a registry of named virtual axes.
using System.Collections.Generic;
using UnityEngine;

public static class CrossPlatformInput
{
    static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

    public class VirtualAxis
    {
        public string name { get; private set; }
        float m_Value;

        // Registers the axis, replacing any axis of the same name.
        public VirtualAxis(string name)
        {
            this.name = name;
            axes[name] = this;
        }

        public void Update(float value) { m_Value = value; }

        public float GetValue { get { return m_Value; } }
    }

    public static VirtualAxis VirtualAxisReference(string name)
    {
        VirtualAxis axis;
        return axes.TryGetValue(name, out axis) ? axis : null;
    }

    // The virtual axis when one is registered, else the engine's input axis.
    public static float GetAxis(string name)
    {
        VirtualAxis axis = VirtualAxisReference(name);
        return axis != null ? axis.GetValue : Input.GetAxis(name);
    }
}
