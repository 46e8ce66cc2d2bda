/*
 * Fills a text mesh with the license text for the current photo each time its object is enabled.
 * The photo's entry in the current license list is checked for a "p" and then for an "s", each
 * choosing a shared license text. Entries with neither letter fall back to a per-photo text chosen
 * by photo number.
 */
using UnityEngine;

public class LicenseSetter : MonoBehaviour {
	public tk2dTextMesh textMesh;

	/// <summary>
	/// Runs on every enable, so the text follows whichever photo is current at that moment, not
	/// when the object was created.
	/// </summary>
	void OnEnable ()
    {
        print("menim licenciu " + LevelControllerScript.PHOTO_INDEX);
        // PHOTO_INDEX is one-based here: photo 17 reads CURRENT_LICENSES[16], and an index of 0 or
        // past the list's end throws. Contains matches anywhere in the entry, and the "p" test
        // runs first, so an entry holding both letters gets the first text.
        if (LanguageControllerScript.Instance.CURRENT_LICENSES[LevelControllerScript.PHOTO_INDEX - 1].Contains("p"))
        {
            textMesh.text = LanguageControllerScript.Instance.GetPixabayLicense();
        }
        else if(LanguageControllerScript.Instance.CURRENT_LICENSES[LevelControllerScript.PHOTO_INDEX - 1].Contains("s"))
        {
            textMesh.text = LanguageControllerScript.Instance.GetShutterstockLicense();
        }
        else
        {
            // Only the listed photo numbers have their own text. For example, photo 17 with
            // neither letter in its entry gets its own getter here. Any other number with neither
            // letter leaves the mesh holding whatever text it already had, such as the license
            // from the previous enable.
            switch (LevelControllerScript.PHOTO_INDEX)
            {
                case 17:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetSherlockLicense();
                    }
                    break;
                case 51:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetBrusselsLicense();
                    }
                    break;
                case 92:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetHaltiLicense();
                    }
                    break;
                case 111:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetLakeConstanceLicense();
                    }
                    break;
                case 138:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetBoomerangLicense();
                    }
                    break;
                case 154:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetPickupTruckLicense();
                    }
                    break;
                case 202:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetDulceDeLecheLicense();
                    }
                    break;
                case 204:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetAconcaguaLicense();
                    }
                    break;
                case 208:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetMountRainierLicense();
                    }
                    break;
                case 210:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetPugetSoundLicense();
                    }
                    break;
                case 247:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetBaikalLicense();
                    }
                    break;
                case 248:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetSputnikLicense();
                    }
                    break;
                case 253:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetBliniLicense();
                    }
                    break;
                case 265:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetGOLicense();
                    }
                    break;
                 case 319:
                    {
                        textMesh.text = LanguageControllerScript.Instance.GetGulfOfSuezLicense();
                    }
                    break;
            }
        }

	}
}
