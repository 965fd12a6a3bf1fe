/*
 * Dresses character models with accessory prefabs loaded from Resources. init fills six static
 * lists of item names by slot, and those lists decide where each item goes: getAccKind and Attach
 * test them in the same order (bag, scarf, glasses, hat, hand, mustache). LoadUnit instantiates a
 * model and adds empty named slot objects under its chest and head locators, and Attach then finds
 * those slots by path. So init and LoadUnit must run before Attach or Equip; an item matching no
 * list is ignored.
 */
using System.Collections.Generic;
using UnityEngine;

class CharAttach
{
    /// <summary>
    /// Slot lists shared by every caller; they stay empty until init runs.
    /// </summary>
    static List<string> bag = new List<string>();
    static List<string> hat = new List<string>();
    static List<string> hand = new List<string>();
    static List<string> mustache = new List<string>();
    static List<string> scarf = new List<string>();
    static List<string> glasses = new List<string>();

    public static void init()
    {
        // Clearing first means repeated init calls do not add the same names twice.
        Release();

        bag.Add("BackpackA");
        bag.Add("BackpackA2");
        bag.Add("BackpackA3");
        bag.Add("BackpackA4");
        bag.Add("BagA");
        bag.Add("BagA2");
        bag.Add("BagA3");
        bag.Add("BagA4");
        bag.Add("SantabagA");
        bag.Add("SantabagA2");

        scarf.Add("ScarfA");
        scarf.Add("ScarfA2");
        scarf.Add("ScarfA3");

        glasses.Add("GlassesA");
        glasses.Add("GlassesA2");
        glasses.Add("GlassesA3");
        glasses.Add("GlassesA4");

        hat.Add("HatA");
        hat.Add("MinihatA");
        hat.Add("MinihatA2");
        hat.Add("MinihatA3");
        hat.Add("MinihatA4");
        hat.Add("SantahatA");
        hat.Add("SantahatA2");

        hand.Add("CleaverA");
        hand.Add("FishmaceA");
        hand.Add("FishmaceA2");
        hand.Add("FishmaceA3");
        hand.Add("FishmaceA4");
        hand.Add("Walking stickA");
        hand.Add("Walking stickA2");
        hand.Add("Walking stickA3");
        hand.Add("Walking stickA4");

        mustache.Add("MustacheA");
        mustache.Add("MustacheA2");
    }

    public static void Release()
    {
        bag.Clear();
        hat.Clear();
        hand.Clear();
        mustache.Clear();
        scarf.Clear();
        glasses.Clear();
    }

    static GameObject Loading(string name, Transform tr)
    {
        // Only child 0 is destroyed, so each slot is expected to hold at most one accessory.
        if (tr.childCount != 0)
        {
            MonoBehaviour.Destroy(tr.GetChild(0).gameObject);
            // Destroy takes effect at the end of the frame, so detaching removes the old accessory
            // from the slot at once, before the new one is parented.
            tr.DetachChildren(); //로딩되어있는거 필요없으니까 분리.
        }
        // The prefab path is "Accessories/" plus the item name, so item names must match prefab
        // names exactly.
        GameObject obj = MonoBehaviour.Instantiate(Resources.Load ("Accessories/" + name)) as GameObject;
        obj.transform.parent = tr;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;

        return obj;
    }

    /// <summary>
    /// Returns the first slot, in list order, that has an entry containing itemName as a substring,
    /// or null if none does; for example "BagA2" is found in bag and gives "bag".
    /// </summary>
    public static string getAccKind(string itemName)
    {
        if (bag.Find(x => x.Contains(itemName)) != null)
        {
            return "bag";
        }
        else if (scarf.Find(x => x.Contains(itemName)) != null)
        {
            return "scarf";
        }
        else if (glasses.Find(x => x.Contains(itemName)) != null)
        {
            return "glasses";
        }
        else if (hat.Find(x => x.Contains(itemName)) != null)
        {
            return "hat";
        }
        else if (hand.Find(x => x.Contains(itemName)) != null)
        {
            return "hand";
        }
        else if (mustache.Find(x => x.Contains(itemName)) != null)
        {
            return "mustache";
        }
        return null;
    }

    public static void Attach(GameObject unit, string itemName)
    {
        if (bag.Find(x => x.Contains(itemName)) != null)
        {
            GameObject obj = Loading(itemName, unit.transform.Find("Root_M/Spine1_M/Chest_M/Accessories_locator/bag"));
            // Only names containing "BagA" are lowered by 0.2; "BackpackA" does not contain it and
            // stays at the slot origin.
            if (itemName.IndexOf("BagA") != -1)
            {//이름에 bagA가 있으면.. 낮추자!
                obj.transform.localPosition = new Vector3(0.0f, -0.2f, 0.0f);
            }
        }
        else if (scarf.Find(x => x.Contains(itemName)) != null)
        {
            Loading(itemName, unit.transform.Find("Root_M/Spine1_M/Chest_M/Accessories_locator/scarf"));
        }
        else if (glasses.Find(x => x.Contains(itemName)) != null)
        {
            Loading(itemName, unit.transform.Find("Root_M/Spine1_M/Chest_M/Neck_M/Head_M/Head_Accessories_locator/glasses"));
        }
        else if (hat.Find(x => x.Contains(itemName)) != null)
        {

            GameObject obj = Loading(itemName, unit.transform.Find("Root_M/Spine1_M/Chest_M/Neck_M/Head_M/Head_Accessories_locator/hat"));

            // Only the exact name "HatA" is lowered; the mini and Santa hats keep the slot origin.
            if (itemName == "HatA")
            {
                obj.transform.localPosition = new Vector3(0.0f, -0.23f, 0.0f);
            }
        }
        else if (hand.Find(x => x.Contains(itemName)) != null)
        {
            // Hand items go straight onto the wrist locator, which has no named slot object of its
            // own.
            Loading(itemName, unit.transform.Find("Root_M/Spine1_M/Chest_M/Scapula_R/Shoulder_R/Elbow_R/Wrist_R/WeaponR_locator"));
        }
        else if (mustache.Find(x => x.Contains(itemName)) != null)
        {
            Loading(itemName, unit.transform.Find("Root_M/Spine1_M/Chest_M/Neck_M/Head_M/Head_Accessories_locator/mustache"));
        }
    }

    public static GameObject LoadUnit(Transform parent, string kind, string resName)
    {
        GameObject unit = MonoBehaviour.Instantiate(Resources.Load(kind + "/" + resName)) as GameObject;
        unit.transform.parent = parent;
        unit.transform.localPosition = Vector3.zero;
        unit.transform.localRotation = Quaternion.identity;
        unit.transform.localScale = Vector3.one;
        // These three locators must exist in the prefab, because the slot objects are created
        // under them.
        Transform bagPaste = unit.transform.Find("Root_M/Spine1_M/Chest_M/Accessories_locator");
        Transform handPaste = unit.transform.Find("Root_M/Spine1_M/Chest_M/Scapula_R/Shoulder_R/Elbow_R/Wrist_R/WeaponR_locator");
        Transform headPaste = unit.transform.Find("Root_M/Spine1_M/Chest_M/Neck_M/Head_M/Head_Accessories_locator");

        // 자식 탈착 문제가 생겨서 칠드런이 다 빠지면 일단 다 새로 붙여버리자~!
        CreateDummyObject("hat", headPaste);
        CreateDummyObject("glasses", headPaste);
        CreateDummyObject("mustache", headPaste);

        CreateDummyObject("bag", bagPaste);
        // The scarf slot shares the chest locator with the bag slot but sits 0.196 lower.
        Transform scarf = CreateDummyObject("scarf", bagPaste);
        scarf.localPosition = new Vector3(0.0f, -0.196f, 0.0f);

        return unit;

    }

    /// <summary>
    /// 비어있는 오브젝트 생성해 트랜스폼 리턴
    /// </summary>
    static Transform CreateDummyObject(string dummyName, Transform parent)
    {
        GameObject dummyObject = new GameObject(dummyName);
        dummyObject.transform.parent = parent;
        dummyObject.transform.localPosition = Vector3.zero;
        dummyObject.transform.localRotation = Quaternion.identity;
        dummyObject.transform.localScale = Vector3.one;
        return dummyObject.transform;
    }

    public static void ChangeFace(GameObject unit, string resName)
    {
        // The face material is instantiated so the change affects only this unit's renderer.
        unit.transform.Find("Mesh/Face01").GetComponent<SkinnedMeshRenderer>().material = MonoBehaviour.Instantiate(Resources.Load("Face/" + resName)) as Material;
    }

    public static void Equip(GameObject unit)
    {
        // Reads the equipped items of the player's current avatar from DataManager's local data.
        SimpleJSON.JSONObject equips = DataManager.instance.items(DataManager.instance.avatar);

        foreach (var eq in equips.Keys)
        {
            // Skin and face are not attached as accessories here.
            if (eq.Value == "skin")
            {
                continue;
            }
            if (eq.Value == "face")
            {
                continue;
            }
            Attach(unit, equips[eq]);
        }
    }
    public static void Equip(GameObject unit, SimpleJSON.JSONObject json)
    {
        // Same walk as the other overload, but over a JSON profile passed in, using its
        // "main"/"avatar" and "equip" entries.
        string avatar = json["main"]["avatar"];
        SimpleJSON.JSONObject equips = json["equip"][avatar].AsObject;


        foreach (var eq in equips.Keys)
        {
            if (eq.Value == "skin")
            {
                continue;
            }
            if (eq.Value == "face")
            {
                continue;
            }
            Attach(unit, equips[eq]);
        }
    }

    public static void Crown(GameObject unit, int ranking)
    {
        // Only rankings 1 to 4 get a crown; 0 means unranked.
        if (ranking == 0)
        {
            return;
        }

        if (ranking > 4)
        {
            return;
        }

        // Prefabs are named "Crown 1" to "Crown 4", placed 0.73 above the unit at 70% scale.
        GameObject crown = MonoBehaviour.Instantiate(Resources.Load("Crown " + ranking)) as GameObject;
        crown.transform.parent = unit.transform;
        crown.transform.localPosition = new Vector3(0.0f, 0.73f, 0.0f);
        crown.transform.localRotation = Quaternion.identity;
        crown.transform.localScale = Vector3.one * 0.7f;
    }

    public static GameObject AttachEmoji(GameObject unit, string res)
    {
        GameObject emoji = MonoBehaviour.Instantiate(Resources.Load(res)) as GameObject;
        emoji.transform.parent = unit.transform;
        // The emoji floats one unit above the unit's origin; it is returned so the caller can
        // remove it later.
        emoji.transform.localPosition = new Vector3(0.0f, 1f, 0.0f);
        emoji.transform.localRotation = Quaternion.identity;
        emoji.transform.localScale = Vector3.one;

        return emoji;
    }
}
