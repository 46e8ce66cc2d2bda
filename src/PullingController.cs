using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of the letter copies that the first hint flies into the slots; a copy that is switched
/// off is handed out again.
/// </summary>
public class PullingController : MonoBehaviour
{
	public static PullingController Instance { get; private set; }

	public GameObject letterPrefab;

	private List<GameObject> _letters = new List<GameObject>();

	void Awake()
	{
		Instance = this;
	}

	public GameObject GetLetter()
	{
		GameObject letter = _letters.Find(l => !l.activeSelf);
		if (letter == null)
		{
			letter = Instantiate(letterPrefab);
			_letters.Add(letter);
		}
		letter.SetActive(true);
		return letter;
	}
}
