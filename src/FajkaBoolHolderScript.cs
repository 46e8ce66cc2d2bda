/*
 * Copies boolHolder into the animator's IsDown parameter whenever the object is enabled.
 */
using UnityEngine;

public class FajkaBoolHolderScript : MonoBehaviour
{
    Animator _animator;

    public bool boolHolder;

    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Start caches the animator after the first OnEnable has already run, so the null check
        // skips that first enable and only later re-enables apply the flag.
        if (_animator != null)
        _animator.SetBool("IsDown", boolHolder);
    }
}
