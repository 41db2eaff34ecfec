/*
 * Builds random names from a surname, a building name and a descriptor, drawn from word arrays set
 * in the inspector. Awake copies each array into a working list. GetGeneratedName draws from the
 * lists for the given level type without replacement and refills a list from its array once it is
 * empty, so no entry repeats until its pool is used up. Each level type has its own surname and
 * building pools, while all of them share one descriptor pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BunkerNameGenerator : MonoBehaviour {

    public string[] medicalSirNames; // Dr. Benevolence
    public string[] researchSirNames; // Dr. Syntax
    public string[] securitySirNames; // Capt. Graves
    public string[] officeSirNames; // Mr. Awkward
    public string[] multiSirNames;

    public string[] medicalBuildingNames; // Asylum, Ward
    public string[] researchBuildingNames; // Annex, Labs
    public string[] securityBuildingNames; // Barracks, Armory, CommandCenter
    public string[] officeBuildingNames; // Headquarters, HighRise
    public string[] multiBuildingNames;  // Branch

    public string[] buildingDescriptors;

    /// <summary>
    /// Working copies that GetGeneratedName consumes; each is refilled from its matching public
    /// array when it runs out.
    /// </summary>
    List<string> medicalSirNameList;
    List<string> researchSirNameList;
    List<string> securitySirNameList;
    List<string> officeSirNameList;
    List<string> multiSirNameList;

    List<string> medicalBuildingNameList;
    List<string> researchBuildingNameList;
    List<string> securityBuildingNameList;
    List<string> officeBuildingNameList;
    List<string> multiBuildingNameList;

    List<string> buildingDescriptorsList;

	// Use this for initialization
	void Awake () {
        // Every list must exist before GetGeneratedName reads its Count, and filling them in Awake
        // readies them for callers that run from Start.
        FillMedicalSirNames();
        FillMedicalBuildingNames();
        FillResearchSirNames();
        FillResearchBuildingNames();
        FillSecuritySirNames();
        FillSecurityBuildingNames();
        FillOfficeSirNames();
        FillOfficeBuildingNames();
        FillMultiSirNames();
        FillMultiBuildingNames();
        FillBuildingDescriptors();
	}
	
	void Start () {
	
	}

    void Update()
    {

    }

    void FillMedicalSirNames()
    {
        // ToList makes a fresh list, so removing drawn names never alters the inspector array.
        medicalSirNameList = medicalSirNames.ToList();
    }

    void FillResearchSirNames()
    {
        researchSirNameList = researchSirNames.ToList();
    }

    void FillSecuritySirNames()
    {
        securitySirNameList = securitySirNames.ToList();
    }

    void FillOfficeSirNames()
    {
        officeSirNameList = officeSirNames.ToList();
    }

    void FillMultiSirNames()
    {
        multiSirNameList = multiSirNames.ToList();
    }

    void FillMedicalBuildingNames()
    {
        medicalBuildingNameList = medicalBuildingNames.ToList();
    }

    void FillResearchBuildingNames()
    {
        researchBuildingNameList = researchBuildingNames.ToList();
    }

    void FillSecurityBuildingNames()
    {
        securityBuildingNameList = securityBuildingNames.ToList();
    }

    void FillOfficeBuildingNames()
    {
        officeBuildingNameList = officeBuildingNames.ToList();
    }

    void FillMultiBuildingNames()
    {
        multiBuildingNameList = multiBuildingNames.ToList();
    }

    void FillBuildingDescriptors()
    {
        buildingDescriptorsList = buildingDescriptors.ToList();
    }

    /// <summary>
    /// levelType must match one of the exact, case-sensitive strings tested below.
    /// </summary>
    public string GetGeneratedName(string levelType)
    {
        string sirName = string.Empty;
        string buildingName = string.Empty;
        string bDescriptor = string.Empty;

        if (levelType == "multi")
        {
            // The pool is refilled before drawing. If the inspector array is itself empty, Count
            // stays 0 and the indexing below throws.
            if (multiSirNameList.Count <= 0)
            {
                FillMultiSirNames();
            }
            if (multiBuildingNameList.Count <= 0)
            {
                FillMultiBuildingNames();
            }

            // The int form of Random.Range excludes its top value, so r covers every index; with 4
            // names, r is 0 to 3.
            int r = Random.Range(0, multiSirNameList.Count);
            sirName = multiSirNameList[r];
            // Remove deletes the first equal string, so an entry listed twice in the array can be
            // drawn twice per cycle.
            multiSirNameList.Remove(sirName);

            r = Random.Range(0, multiBuildingNameList.Count);
            buildingName = multiBuildingNameList[r];
            multiBuildingNameList.Remove(buildingName);
        }
        else if (levelType == "Level_Medical")
        {
            if (medicalSirNameList.Count <= 0)
            {
                FillMedicalSirNames();
            }
            if (medicalBuildingNameList.Count <= 0)
            {
                FillMedicalBuildingNames();
            }

            int r = Random.Range(0, medicalSirNameList.Count);
            sirName = medicalSirNameList[r];
            medicalSirNameList.Remove(sirName);

            r = Random.Range(0, medicalBuildingNameList.Count);
            buildingName = medicalBuildingNameList[r];
            medicalBuildingNameList.Remove(buildingName);
        }
        else if (levelType == "Level_Offices")
        {
            if (officeSirNameList.Count <= 0)
            {
                FillOfficeSirNames();
            }
            if (officeBuildingNameList.Count <= 0)
            {
                FillOfficeBuildingNames();
            }

            int r = Random.Range(0, officeSirNameList.Count);
            sirName = officeSirNameList[r];
            officeSirNameList.Remove(sirName);

            r = Random.Range(0, officeBuildingNameList.Count);
            buildingName = officeBuildingNameList[r];
            officeBuildingNameList.Remove(buildingName);
        }
        else if (levelType == "Level_Research")
        {
            if (researchSirNameList.Count <= 0)
            {
                FillResearchSirNames();
            }
            if (researchBuildingNameList.Count <= 0)
            {
                FillResearchBuildingNames();
            }

            int r = Random.Range(0, researchSirNameList.Count);
            sirName = researchSirNameList[r];
            researchSirNameList.Remove(sirName);

            r = Random.Range(0, researchBuildingNameList.Count);
            buildingName = researchBuildingNameList[r];
            researchBuildingNameList.Remove(buildingName);
        }
        else if (levelType == "Level_Security")
        {
            if (securitySirNameList.Count <= 0)
            {
                FillSecuritySirNames();
            }
            if (securityBuildingNameList.Count <= 0)
            {
                FillSecurityBuildingNames();
            }

            int r = Random.Range(0, securitySirNameList.Count);
            sirName = securitySirNameList[r];
            securitySirNameList.Remove(sirName);

            r = Random.Range(0, securityBuildingNameList.Count);
            buildingName = securityBuildingNameList[r];
            securityBuildingNameList.Remove(buildingName);
        }
        else
        {
            // An unknown type still returns a name, but with empty surname and building parts it
            // is just two spaces and a descriptor.
            Debug.LogWarning("LevelType " + levelType + "is Not Supported by BunkerNameGenerator");
        }

        // The descriptor pool is shared by every level type, so one draw here depletes it for all
        // of them.
        if (buildingDescriptorsList.Count <= 0)
        {
            FillBuildingDescriptors();
        }

        int u = Random.Range(0, buildingDescriptorsList.Count);
        bDescriptor = buildingDescriptorsList[u];
        buildingDescriptorsList.Remove(bDescriptor);

        // For example, surname "Syntax", building "Labs" and descriptor "East" give "Syntax Labs
        // East".
        return sirName + " " + buildingName + " " + bDescriptor;
    }
}
