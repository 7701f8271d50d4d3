/*
 * Redraws a particle system at a reduced rate, so particles appear to move in steps. Start turns
 * off the built-in renderer. LateUpdate rebuilds a mesh of one quad per particle only when the
 * accumulated frame time passes one. Update draws the latest mesh every frame. The mesh, material
 * and layer captured in Start are shared by both.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class LimitParticleFramerate : MonoBehaviour
{
    public float UpdateSpeed = 1f;

    private ParticleSystem partSys;
    private ParticleSystemRenderer partRend;
    private ParticleSystem.Particle[] particles;
    private Material mat;
    private Mesh particleMesh;
    int layer;
    float frameTime;

    void Start()
    {
        partSys = GetComponent<ParticleSystem>();
        partRend = GetComponent<ParticleSystemRenderer>();
        // Buffer sized to the system's maximum particle count at Start.
        particles = new ParticleSystem.Particle[partSys.main.maxParticles];
        mat = partRend.material;
        particleMesh = new Mesh();
        layer = gameObject.layer;

        partRend.enabled = false;
    }

    void Update()
    {
        // World-space particles already hold world coordinates, so their mesh is drawn at the
        // origin. Local-space particles are placed by this object's transform.
        if (partSys.main.simulationSpace == ParticleSystemSimulationSpace.World)
        {
            Graphics.DrawMesh(particleMesh, Vector3.zero, Quaternion.identity, mat, layer);
        }
        else
        {
            Graphics.DrawMesh(particleMesh, transform.position, transform.rotation, mat, layer);
        }
    }

    void LateUpdate()
    {
        // Example: UpdateSpeed 8 at 60 fps adds about 0.133 per frame, so the mesh rebuilds on the
        // eighth frame and keeps about 0.067 toward the next rebuild.
        frameTime += UpdateSpeed * Time.deltaTime;
        if (frameTime > 1f)
        {
            frameTime = frameTime % 1f;

            int count = partSys.GetParticles(particles);

            // We can't use quads, because we cannot give them an initial rotation :(
            Vector3[] verts = new Vector3[count * 4];
            // Each particle gets four vertices and two triangles, that is, six indices.
            Vector2[] uvs = new Vector2[count * 4];
            Color[] colors = new Color[count * 4];
            int[] tris = new int[count * 6];
            for (int i = 0; i < count; i++)
            {
                int index = i * 4;
                int iTri = i * 6;

                // The corners lie at plus or minus size on the rotated x and y axes, so each quad
                // is twice the current size across.
                float size = particles[i].GetCurrentSize(partSys);
                // Undoes the object rotation, because local-space drawing applies it again in
                // DrawMesh; world-space drawing applies none.
                Quaternion rot = (partSys.main.simulationSpace == ParticleSystemSimulationSpace.World ? Quaternion.identity : Quaternion.Inverse(transform.rotation)) * Quaternion.Euler(particles[i].rotation3D);
                // Note also, alot of this doesn't support a transform
                verts[index + 0] = particles[i].position
                    - (rot * new Vector3(-1f, -1f, 0f) * size);
                verts[index + 1] = particles[i].position
                    - (rot * new Vector3(-1f, 1f, 0f) * size);
                verts[index + 2] = particles[i].position
                    - (rot * new Vector3(1f, -1f, 0f) * size);
                verts[index + 3] = particles[i].position
                    - (rot * new Vector3(1f, 1f, 0f) * size);

                // Each vertex takes one texture corner, so the whole texture spans the quad.
                uvs[index + 0] = new Vector2(0f, 1f);
                uvs[index + 1] = new Vector2(0f, 0f);
                uvs[index + 2] = new Vector2(1f, 1f);
                uvs[index + 3] = new Vector2(1f, 0f);

                // All four corners share the particle's current colour.
                colors[index + 0] = particles[i].GetCurrentColor(partSys);
                colors[index + 1] = particles[i].GetCurrentColor(partSys);
                colors[index + 2] = particles[i].GetCurrentColor(partSys);
                colors[index + 3] = particles[i].GetCurrentColor(partSys);

                // Two triangles per quad, (0,1,2) and (3,2,1), share the diagonal between corners
                // 1 and 2.
                tris[iTri + 0] = index + 0;
                tris[iTri + 1] = index + 1;
                tris[iTri + 2] = index + 2;
                tris[iTri + 3] = index + 3;
                tris[iTri + 4] = index + 2;
                tris[iTri + 5] = index + 1;
            }

            // Clearing first keeps old triangle indices from pointing past a shorter new vertex
            // array.
            particleMesh.Clear();
            particleMesh.vertices = verts;
            particleMesh.uv = uvs;
            particleMesh.colors = colors;
            particleMesh.triangles = tris;
        }
    }
}
