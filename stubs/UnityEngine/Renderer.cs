// Stand-in for the Unity engine's Renderer: whether it draws, and its materials (reading
// materials gives the renderer its own copies, as Unity does).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material() };
        bool _instanced;

        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    for (int i = 0; i < sharedMaterials.Length; i++) sharedMaterials[i] = sharedMaterials[i] == null ? null : new Material(sharedMaterials[i]);
                    _instanced = true;
                }
                return sharedMaterials;
            }
        }

        public Material material
        {
            get { return materials[0]; }
            set { sharedMaterials[0] = value; _instanced = false; }
        }
    }
}
