/*
 * Steps the camera through camPositions with wrap-around. Each step makes a one-second eased move
 * while the buttons are hidden, then plays the sound and particle effect for the position it
 * reached.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NumberGame : MonoBehaviour {
    public Transform[] camPositions;
    public AnimationCurve moveCurve;
    public GameObject buttons;

    public AudioClip[] sounds;
    AudioSource audSource;

    public ParticleSystem effect;

    int currentIndex = -1;
    void Start () {
        audSource = GetComponent<AudioSource>();
        Next();
    }
    
    void Update () {
	
	}

    public void Next () {
        int index = currentIndex;
        // Because currentIndex starts at -1, the first call lands on 0. A move starts only when
        // the index changes, so with a single position, Next and Prev do nothing after the first
        // move.
        currentIndex++;
        if (currentIndex >= camPositions.Length) {
            currentIndex = 0;
        }

        if(index != currentIndex ) {
            StopCoroutine("MoveCamera");
            StartCoroutine(MoveCamera());
        }
    }

    public void Prev () {
        int index = currentIndex;
        currentIndex--;
        if (currentIndex < 0) {
            currentIndex = camPositions.Length - 1;
        }

        if(index != currentIndex ) {

            StopCoroutine("MoveCamera");
            StartCoroutine(MoveCamera());
        }
    }

    public void ClickNumber (int index) {
        // Clicks on any number other than the current position are ignored.
        if(currentIndex != index) {
            return;
        }

        audSource.Stop();
        audSource.clip = sounds[index];
        audSource.Play();

        effect.Stop();
        effect.Play();
    }

    IEnumerator MoveCamera () {
        buttons.SetActive(false);
        Vector3 idealPos = camPositions[currentIndex].position;
        Vector3 startPos = transform.position;
        float percent = 0f;
        while (percent < 1f) {
            // A rate of 1 per second makes the move take one second, and moveCurve shapes the
            // easing.
            percent = Mathf.MoveTowards(percent, 1f, Time.deltaTime);
            transform.position = Vector3.Lerp(startPos, idealPos, moveCurve.Evaluate(percent));
            yield return null;
        }
        ClickNumber(currentIndex);
        buttons.SetActive(true);
    }
}
