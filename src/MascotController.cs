using UnityEngine;

/// <summary>
/// Swaps face materials by index and plays clips by index; needs an AudioSource on the same
/// GameObject.
/// </summary>
public class MascotController : MonoBehaviour
{
    // A custom class which contains the mesh renderer object and the material which we want to set some
    // For example if we want to change the expression of the character we can
    // change the material of the object which display the face of character
    public SpriteSetting[]	settings;
    public AudioClip[]		sounds;

    private AudioSource source;

    // A custom class containing the mesh renderer object and the material
    [System.Serializable]
    public class SpriteSetting
    {
        public MeshRenderer	renderer;
        public Material		material;
    }

    // Use this for initialization
    void Start ()
    {
        source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Change the material of the object, in this case, the child object of the character, which display a face of the character,
    /// This way we can change expressions of the character
    /// </summary>
    /// <param name="index">Index.</param>
    public void SetSprite( int index )
    {
        // sharedMaterial swaps the renderer's material without creating a per-renderer copy; index
        // must be within settings.
        settings[index].renderer.sharedMaterial = settings[index].material;
    }

    /// <summary>
    /// Plays the sound, if we have an AudioSource attached with the gameobject and an audio clip
    /// We can set the audio clip we want and play it again. For example if the mascot supposed
    /// to say something, we change some audio that match with what the mascot is saying
    /// </summary>
    /// <param name="index">Index.</param>
    public void PlaySound( int index )
    {
        // Stopping first cuts off the previous clip so the new one starts from the beginning;
        // index must be within sounds.
        source.Stop();
        source.clip = sounds[index];
        source.Play();
    }
}
