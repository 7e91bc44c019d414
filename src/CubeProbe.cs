/*
 * Each frame, in edit mode and play mode alike, pushes probe data to global shader arrays and,
 * outside play mode, per-renderer matrices. Update calls UpdateGlobal for probe positions and
 * derived min and max points. It then walks Recievers to cache each Renderer, record its bounds
 * diagonal as Size, and call UpdateLocal. OnDrawGizmos recomputes the same min and max points so
 * the markers it draws match.
 */
using UnityEngine;

[System.Serializable]
public struct Probe
{
    public Vector3 Position;
    public float Range;
    public Color LightColor;
}

[System.Serializable]
public struct ProbeReciever
{
    public Transform Transform;
    public float Size;
    public Renderer Renderer;

    [Range(0, 30)]
    public int MaetrialId;
}

[ExecuteInEditMode]
/// <summary>
/// This script is responsible for updating the reflection probe shader array.
/// </summary>
public class CubeProbe : MonoBehaviour
{
    [Range(0,30)]
    public int numberOfLights = 5;
    public Probe[] Probes;

    public ProbeReciever[] Recievers;

    /// <summary>
    /// Fixed at 64 entries and sent whole every frame, so Probes can hold at most 64 entries; slots
    /// past Probes.Length keep whatever was last written.
    /// </summary>
    Vector4[] maxPosArray = new Vector4[64];
    Vector4[] minPosArray = new Vector4[64];
    Vector4[] probePosArray = new Vector4[64];
    void Start () {
    }
	
	void UpdateGlobal ()
    {
        Shader.SetGlobalInt("numberOfPointLights", numberOfLights);

        for (int i = 0; i < Probes.Length; i++)
        {
            // A probe at the exact origin is moved by 0.01 on each axis, which changes the
            // serialized data itself.
            if (Probes[i].Position == Vector3.zero)
                Probes[i].Position += new Vector3(0.01f, 0.01f, 0.01f);

            probePosArray[i] = Probes[i].Position;
            // Offset per axis is 1 / (1.3 * Range) / 0.075, so it shrinks as Range grows: Range 10
            // gives 1 / 13 / 0.075, about 1.03.
            maxPosArray[i] = Probes[i].Position + ((new Vector3(1, 1, 1) / (Probes[i].Range + (Probes[i].Range * 0.3f))) * 1 / 0.075f);
            minPosArray[i] = Probes[i].Position - ((new Vector3(1, 1, 1) / (Probes[i].Range + (Probes[i].Range * 0.3f))) * 1 / 0.075f);
        }
        
        Shader.SetGlobalVectorArray("_ProbePosArray", probePosArray);
        Shader.SetGlobalVectorArray("_MaxPosArray", maxPosArray);
        Shader.SetGlobalVectorArray("_MinPosArray", minPosArray);
    }

    void OnDrawGizmos()
    {
        for (int i = 0; i < Probes.Length; i++)
        {
            if(Probes[i].Position == Vector3.zero)
                Probes[i].Position += new Vector3(0.01f, 0.01f, 0.01f);
            
            Gizmos.color = new Color(Probes[i].LightColor.r, Probes[i].LightColor.g, Probes[i].LightColor.b, 0.5f);
            Gizmos.DrawSphere(Probes[i].Position, 1.0f);
            
            Gizmos.color = Color.white;
            // Wire sphere radius is 1.3 times Range, the same scaled range used in the min and max
            // formula.
            Gizmos.DrawWireSphere(Probes[i].Position, Probes[i].Range + (Probes[i].Range * 0.3f));

            // Same formula as UpdateGlobal, so the drawn markers match the shader's data.
            maxPosArray[i] = Probes[i].Position + ((new Vector3(1, 1, 1) / (Probes[i].Range + (Probes[i].Range * 0.3f))) * 1/0.075f);
            minPosArray[i] = Probes[i].Position - ((new Vector3(1, 1, 1) / (Probes[i].Range + (Probes[i].Range * 0.3f))) * 1/0.075f); ;
            Gizmos.DrawWireSphere(maxPosArray[i], 1f);

            Gizmos.color = new Color(1,0,1,0.5f);
            Gizmos.DrawWireSphere(minPosArray[i], 1f);

        }
    }


    void UpdateLocal(int index)
    {
        if (Recievers[index].Renderer == null)
        {
            Recievers[index].Renderer = Recievers[index].Transform.GetComponent<Renderer>();
            if (Recievers[index].Renderer == null)
                return;
        }
        
        Matrix4x4 posOffsetMatrix;

        // Translation per axis is 0.5 minus (position - bounds.min) / bounds.size: a pivot at the
        // bounds centre gives 0, a pivot at bounds.min gives 0.5.
        posOffsetMatrix = Matrix4x4.TRS(new Vector3(0.5f, 0.5f, 0.5f) - Vector3.Scale(Recievers[index].Transform.position - (Recievers[index].Renderer.bounds.min), new Vector3(1.0f / Recievers[index].Renderer.bounds.size.x, 1.0f / Recievers[index].Renderer.bounds.size.y, 1.0f / Recievers[index].Renderer.bounds.size.z)), Quaternion.identity, Vector3.one);

        MaterialPropertyBlock mpb = new MaterialPropertyBlock();
        // Reads the existing block for this material index first, so other per-renderer properties
        // set on it survive the write.
        Recievers[index].Renderer.GetPropertyBlock(mpb, Recievers[index].MaetrialId);
        mpb.SetMatrix("bake_World2Local", posOffsetMatrix);
        Recievers[index].Renderer.SetPropertyBlock(mpb, Recievers[index].MaetrialId);
    }

	// Update is called once per frame
	void Update ()
    {
        UpdateGlobal();

        if (Recievers != null)
        {
            for (int i = 0; i < Recievers.Length; i++)
            {
                if (Recievers[i].Transform == null)
                    continue;
                    if (Recievers[i].Renderer == null)
                        Recievers[i].Renderer = Recievers[i].Transform.GetComponent<Renderer>();

                if (Recievers[i].Renderer == null)
                    continue;

                // Size is the length of the bounds diagonal; a 1 by 2 by 2 box gives 3.
                Recievers[i].Size = Recievers[i].Renderer.bounds.size.magnitude;

                // Local matrices are refreshed only outside play mode.
                if (!Application.isPlaying)
                    UpdateLocal(i);
            }
        }
	}
}
