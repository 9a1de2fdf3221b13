using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows one character object at a time for the active motion and a speech bubble that scales in,
/// waits, then scales out; needs an AudioSource on the same GameObject.
/// </summary>
public class Mascot : MonoBehaviour
{
    // Array of character objects, can set different objects to show different poses
    public GameObject[]		characterObjects;
    // Transform of the speech bubble
    public Transform		speechBubble;
    // TextMesh for the text which will be inside the speech bubble
    public TextMesh			bubbleText;
    // Sprite Renderer for an image which will be inside the speech bubble
    public SpriteRenderer	bubbleSprite;
    // Animation curve for the showing animation of the speech bubble
    public AnimationCurve	bubbleShow;
    // Animation curve for the hiding animation of the speech bubble
    public AnimationCurve	bubbleHide;

    // Array of motion class, contains motion settings, such as name, animation clip...
    public Motion[]			motions;

    // Audio source which will be the source for playing voice (audio clip) form the speech bubble,
    // for example if you want to make the mascot speaking in your language, you can set an audio clip and play it with Say()
    private AudioSource		audio;
    // Animator which links to the mascot animation use for playing some motion with animation
    private Animator		animator;
    // The current character object which should be one of the character objects above, use the variable for finding the animator
    private GameObject		currentObject;
    // The boolean for checking if the speech bubble is currently active or not
    private bool			talking;
    // The current motion -1 is not playing
    private int				currentMotion = -1;

    // Custom class for the motion setting which can be editable from the editor
    [System.Serializable]
    public class Motion
    {
        // The name of the motion for calling from script such as 'wave', PlayMotion('wave');
        public string	name = string.Empty;
        // The name of the animation clip to play, if it's an empty string, the motion will not be playing
        // a custom animation
        public string	animState = string.Empty;
        // The object index of the character object to set as active while playing the motion animation
        public int		objectIndex;
        // Can playing the motion be stopped by other motion playing request ?
        public bool		interruptible;
        // Array of audio clips which will be played when playing this motion
        public AudioClip[] sounds;
    }

    /// <summary>
    /// Play the motions from the queue one after another
    /// </summary>
    /// <param name="queue">string array containing motion name can be played</param>
    public void PlayMotionQueue( string[] queue )
    {
        // Stopping by name only finds coroutines started by name, which is why the start below
        // passes a string; a new queue replaces any queue still running.
        StopCoroutine("MotionQueueRoutine");
        StartCoroutine("MotionQueueRoutine", queue);
    }

    /// <summary>
    /// Play a motion from queue, each motion depends on motion array
    /// If a motion has no animation state, all the motions in queue will be played without wait any seconds
    /// </summary>
    /// <param name="queue">string array containing motion name can be played</param>
    IEnumerator MotionQueueRoutine( string[] queue )
    {
        for( int i = 0; i < queue.Length; i++ )
        {
            PlayMotion(queue[i]);
            // Waits only while animator layer 0 is in the motion's animState; an unknown name or a
            // state that doesn't match lets the next entry play in the same frame.
            while(IsPlaying())
                yield return null;
        }
    }

    /// <summary>
    /// Plays a motion
    /// </summary>
    /// <param name="name">The name of motion, e.g. wave</param>
    public void PlayMotion( string name )
    {
        // A running non-interruptible motion rejects the request, and the name is dropped rather
        // than queued.
        if( IsPlaying() && currentMotion >= 0 && !motions[currentMotion].interruptible )
            return;

        // Cleared before the lookup so an unknown name leaves no motion current and IsPlaying
        // returns false.
        currentMotion = -1;
        
        // With duplicate names the first match wins.
        for( int i = 0; i < motions.Length; i++ )
        {
            if(motions[i].name == name )
            {
                currentMotion = i;
                break;
            }
        }
        
        if( currentMotion >= 0 )
        {
            // Hides every object first so exactly one character object is active; objectIndex must
            // be a valid index into characterObjects.
            for( var i = 0; i < characterObjects.Length; i++ )
                characterObjects[i].SetActive(false);
            
            characterObjects[motions[currentMotion].objectIndex].SetActive(true);
            currentObject = characterObjects[motions[currentMotion].objectIndex];

            // Fetched again each time because the motion may have switched to a different
            // character object.
            animator = currentObject.GetComponent<Animator>();
            
            animator.Play(motions[currentMotion].animState);
            
            // sounds must not be null; an empty array leaves any current clip playing.
            if( motions[currentMotion].sounds.Length > 0 )
            {
                audio.Stop();
                // The integer overload excludes the maximum, so with 3 clips the index is 0 to 2.
                audio.clip = motions[currentMotion].sounds[Random.Range(0, motions[currentMotion].sounds.Length)];
                audio.Play();
            }
        }
        else
            Debug.Log("Motion not found");
    }

    /// <summary>
    /// Determines whether the current motion is playing.
    /// </summary>
    /// <returns><c>true</c> if the current motion is playing; otherwise, <c>false</c>.</returns>
    public bool IsPlaying()
    {
        if (currentMotion < 0)
            return false;
        
        if( animator == null )
            return false;

        // Only layer 0 is checked.
        if( animator.GetCurrentAnimatorStateInfo(0).IsName(motions[currentMotion].animState) )
            return true;

        return false;
    }

    /// <summary>
    /// Change expression, example : sad, happy, angry
    /// </summary>
    /// <param name="index">Index of the expression</param>
    public void ChangeFace( int index )
    {
        Debug.Log("ChangeFace " + index);
    }

    /// <summary>
    /// Say the specified text with duration
    /// </summary>
    /// <param name="text">Text</param>
    /// <param name="duration">Duration of the speech bubble</param>
    public void Say( string text, float duration )
    {
        // Hides the image so a sprite from an earlier call doesn't show beside the text.
        bubbleSprite.gameObject.SetActive(false);
        bubbleText.text = text;
        bubbleText.gameObject.SetActive(true);
        StopCoroutine("ShowSpeechBubble");
        StartCoroutine("ShowSpeechBubble", duration);
    }

    /// <summary>
    /// Display an image and background color inside the speech bubble
    /// </summary>
    /// <param name="image">Image</param>
    /// <param name="color">Color</param>
    /// <param name="duration">Duration</param>
    public void Say( Sprite image, Color color, float duration )
    {
        bubbleText.gameObject.SetActive(false);
        bubbleSprite.sprite = image;
        bubbleSprite.color = color;
        bubbleSprite.gameObject.SetActive(true);
        StopCoroutine("ShowSpeechBubble");
        StartCoroutine("ShowSpeechBubble", duration);
    }

    /// <summary>
    /// Say the specified text and image with duration
    /// </summary>
    /// <param name="text">Text</param>
    /// <param name="image">Image</param>
    /// <param name="duration">Duration</param>
    public void Say( string text, Sprite image, float duration )
    {
        bubbleText.text = text;
        bubbleText.gameObject.SetActive(true);
        bubbleSprite.sprite = image;
        bubbleSprite.gameObject.SetActive(true);
        StopCoroutine("ShowSpeechBubble");
        StartCoroutine("ShowSpeechBubble", duration);
    }

    /// <summary>
    /// Say specified text and plays the specified audio clip with duration
    /// </summary>
    /// <param name="text">Text</param>
    /// <param name="sound">Audio clip</param>
    /// <param name="duration">Duration</param>
    public void Say( string text, AudioClip sound, float duration )
    {
        bubbleSprite.gameObject.SetActive(false);
        bubbleText.text = text;
        bubbleText.gameObject.SetActive(true);
        // audio is set in Start, so calling this before Start runs throws.
        audio.Stop();
        audio.clip = sound;
        audio.Play();
        StopCoroutine("ShowSpeechBubble");
        StartCoroutine("ShowSpeechBubble", duration);
    }

    /// <summary>
    /// Shows the speech bubble coroutine
    /// </summary>
    /// <returns>IEnumerator</returns>
    /// <param name="duration">Duration</param>
    IEnumerator ShowSpeechBubble( float duration )
    {
        talking = true;
        // Starts at zero scale so the bubble doesn't appear at full size for a frame.
        speechBubble.localScale = Vector3.zero;
        speechBubble.gameObject.SetActive(true);
        
        var percent = 0f;
        while ( percent < 1.0f )
        {
            // At rate 3 the pop-in takes about 0.33 s; MoveTowards clamps at 1, so the curve is
            // evaluated at exactly 1 and the loop ends.
            percent = Mathf.MoveTowards( percent, 1f, Time.deltaTime * 3f);
            speechBubble.localScale = Vector3.one * bubbleShow.Evaluate(percent);
            yield return null;
        }
        // Scaled time; with Time.timeScale at 0 the bubble never hides.
        yield return new WaitForSeconds( duration );
        
        percent = 0f;
        while ( percent < 1.0f )
        {
            // At rate 2 the shrink takes about 0.5 s.
            percent = Mathf.MoveTowards( percent, 1f, Time.deltaTime * 2f);
            speechBubble.localScale = Vector3.one * bubbleHide.Evaluate(percent);
            yield return null;
        }
        // Resets the tint set by the image-and-colour overload, since the text-and-image overload
        // doesn't set a colour.
        bubbleSprite.color = Color.white;
        bubbleText.gameObject.SetActive(false);
        bubbleSprite.gameObject.SetActive(false);
        speechBubble.gameObject.SetActive(false);
        talking = false;
    }

    #region Unity internal methods
    // Use this for initialization
    void Start ()
    {
        audio = GetComponent<AudioSource>();
    }
    
    // Update is called once per frame
    void Update ()
    {
    }
    #endregion
}
