/*
 * Builds Unity car objects from a CarModInfo. It takes the shell prefab from PrefabPool, renames
 * the shell's first child to "balance", and parents four wheel instances under the Parts node. It
 * then mounts accessory prefabs and an effect prefab, with different choices for the race, ghost,
 * garage and mirror variants. The static _prefabPath is shared state: the race, ghost and garage
 * create calls set it first, and the mirror builder and mod helpers then read it to build paths
 * such as "Car/<prefabPath>/spoiler/<name>". Race cars also get a two-level LOD group. The
 * remaining helpers remove accessories, attach a shadow or fade-in, cast rays down to the road and
 * test layers against road masks.
 */
using System.Collections.Generic;
using Race;
using RaceBase;
using UnityEngine;

namespace Race
{
public static class CarHelper
{
    /// <summary>
    /// Every builder gives the shell's first child this name. That is why the paths below that
    /// begin with "balance/" resolve from the car root, while NAME_BODY_BASE and NAME_BODY_PART are
    /// looked up from that child.
    /// </summary>
    public const string NAME_STATIC_PART = "balance";   // 车的固定部分,类似刹车时车身倾斜的效果作用于该部分
    public const string NAME_BODY_BODY = "body";        // 车身的根部，会存在4个车轮和车身
    public const string NAME_BODY_BASE = "body/model/Anim/Base";
    public const string NAME_BODY_PART = "body/model/Anim/Parts";
    public const string NAME_BODY_MM = "body/model/Anim/Base/Body/m_m";

    /// <summary>
    /// Wheel paths are relative to the "body" node. The trailing "wheel" in the WHEEL_ROLL paths
    /// matches the name each wheel instance gets when it is parented under a Parts child.
    /// </summary>
    public const string WHEEL_ROT_FL = "model/Anim/Parts/WheelFL";      // 左前轮车轮旋转轴
    public const string WHEEL_ROT_FR = "model/Anim/Parts/WheelFR";
    public const string WHEEL_ROT_BL = "model/Anim/Parts/WheelBL";
    public const string WHEEL_ROT_BR = "model/Anim/Parts/WheelBR";

    public const string WHEEL_ROLL_FL = "model/Anim/Parts/WheelFL/wheel";   // 左前轮本身
    public const string WHEEL_ROLL_FR = "model/Anim/Parts/WheelFR/wheel";
    public const string WHEEL_ROLL_BL = "model/Anim/Parts/WheelBL/wheel";
    public const string WHEEL_ROLL_BR = "model/Anim/Parts/WheelBR/wheel";

    public const string EFFECT_HEADICON = "body/model/Anim/Base/Effect/Headicon";         // 头顶图标
    /// <summary>
    /// Paths containing {0} are format templates and must be filled in before lookup.
    /// </summary>
    public const string EFFECT_NOS = "body/model/Anim/Base/Effect/Nos{0}";              // 喷气
    public const string EFFECT_SMOKE = "body/model/Anim/Base/Effect/Smoke{0}";          // 烟雾
    public const string EFFECT_WATER = "body/model/Anim/Base/Effect/Water{0}";        // 喷出的水
    public const string EFFECT_TIREMASK = "body/model/Anim/Parts/WheelEffect/{0}"; // 轮胎印
    public const string EFFECT_COLLECTITEM = "body/model/Anim/Base/Effect/CollectItem";         // 收集道具特效
    public const string EFFECT_WINDLINE = "body/model/Anim/Base/Effect/WindLine";         // 风线
    public const string EFFECT_SHEILD = "body/model/Anim/Base/Effect/HuDun";         // 护盾
    public const string EFFECT_LOCKED = "body/model/Anim/Base/Effect/Lock";     // 被锁定
    public const string EFFECT_TAILLIGHT_L = "body/model/Anim/Base/Effect/Carlight_L";      		// 左车灯
    public const string EFFECT_TAILLIGHT_R = "body/model/Anim/Base/Effect/Carlight_R";     		// 右车灯
    public const string EFFECT_LIGHTTRAIL = "body/model/Anim/Base/Effect/TuoWeiLight{0}";     		// 推进器光拖尾
    public const string EFFECT_TESLA_COUNTDOWN = "body/model/Anim/Base/Effect/CountDown";		// 特斯拉时间倒计时
    public const string EFFECT_SHADOW = "body/model/Anim/Base/Effect/Shadow";		// 阴影效果
    public const string EFFECT_TAILFIRE = "body/model/Anim/Base/Effect/TailFire{0}";				// 氮气火焰
    public const string EFFECT_SPARK_L = "body/model/Anim/Base/Effect/Spark1";						// 左边火花
    public const string EFFECT_SPARK_R = "body/model/Anim/Base/Effect/Spark2";						// 右边火花
    public const string EFFECT_BLUEFIRE_L_L = "body/model/Anim/Base/Effect/BlueFire/Left/L"; // 左边火花LL
    public const string EFFECT_BLUEFIRE_L_M = "body/model/Anim/Base/Effect/BlueFire/Left/M"; // 左边火花LM
	public const string EFFECT_BLUEFIRE_L_R = "body/model/Anim/Base/Effect/BlueFire/Left/R"; // 左边火花LR
	public const string EFFECT_BLUEFIRE_R_L = "body/model/Anim/Base/Effect/BlueFire/Right/L"; // 右边火花RL
	public const string EFFECT_BLUEFIRE_R_M = "body/model/Anim/Base/Effect/BlueFire/Right/M"; // 右边火花RM
	public const string EFFECT_BLUEFIRE_R_R = "body/model/Anim/Base/Effect/BlueFire/Right/R"; // 右边火花RR
    public const string EFFECT_ANGELASYLUM = "body/model/Anim/Base/Effect/AngelAsylum"; // 风神庇护
    public const string EFFECT_SHIELD = "body/model/Anim/Base/Effect/Shield"; // 圣盾
    public const string EFFECT_IMPRISON = "body/model/Anim/Base/Effect/Imprison"; // 被魔王禁锢
    public const string EFFECT_AIRSHIP = "body/model/Anim/Base/Effect/Airship"; // 飞艇
    public const string EFFECT_SATELLITE = "body/model/Anim/Base/Effect/Weixing";	// 卫星平滑移动

    /// <summary>
    /// These paths start at the car root, so they include "balance". MESH_TRANS is the body mesh
    /// that getCarRenderers returns and that the builders reach as Body/m_m under NAME_BODY_BASE.
    /// </summary>
    public const string MESH_TRANS = "balance/body/model/Anim/Base/Body/m_m";     // 车身网格
    public const string ANIMA_TRANS = "balance/body/model/Anim";
    /// <summary>
    /// The setCarModFor methods destroy the first child of the slot before mounting a new prefab,
    /// and the unistall methods destroy only that first child.
    /// </summary>
    public const string SPOILER = "balance/body/model/Anim/Base/Spoiler";         // 扰流板挂点
    public const string EMPENNAGE = "balance/body/model/Anim/Base/Empennage";     // 尾翼挂点
    public const string AIRPORT = "balance/body/model/Anim/Base/Airport";         // 进气口挂点
    public const string AIRMODEL = "balance/body/model/Anim/Base/AirModel";
    public const string AIM = "body/model/Anim/Base/Effect/Zhunxing";             // 准星


    /// <summary>
    /// Parameter sets of four values per road surface. getSpeedAddition hands out these arrays
    /// themselves, not copies, so a caller that writes into one changes it for every later caller.
    /// </summary>
    public static float[] ROAD_NORMALPARA = { 1f, 1f, 1f, 1f };             // 在不同路面上对应的摩擦力参数
    public static float[] ROAD_BRICK = { 1f, 1f, 1f, 1f };
    public static float[] ROAD_GRASS = { 0.6f, 0.5f, 0.9f, 0.6f }; 
	public static float[] ROAD_BOARD = { 1f, 0.9f, 1.1f, 0.9f };
    public static float[] ROAD_SANDNOEFFECT = { 0.95f, 0.95f, 0.9f, 0.9f };	
    public static float[] ROAD_SANDPARA = { 0.8f, 0.8f, 0.6f, 1.3f };		
    public static float[] ROAD_ICE = { 0.6f, 0.6f, 1.4f, 0.4f };	
	
	public const int ID_EFFECT_SHEILD = 0;
    public const int ID_EFFECT_COLLECTITEM = 1;
	
	/// <summary>
	/// CAR_MIN and CAR_MAX bound the three values 0 to 2, and CAR_OTHER lies outside that range.
	/// </summary>
	public const int CAR_DODGE = 2;
	public const int CAR_LYKEN = 1;
	public const int CAR_SKR = 0;
	public const int CAR_MIN = 0;
	public const int CAR_MAX = 2;
	public const int CAR_OTHER = 3;
	
	
	/// <summary>
	/// Folder segments placed between the prefab path and the part name. Each keeps both slashes,
	/// so "Car/" + "MZD" + "/shell/" + "X" gives "Car/MZD/shell/X". The AirModel slot loads from
	/// _shovel.
	/// </summary>
	public static string _shell = "/shell/";
	public static string _wheel = "/wheel/";
	public static string _airport = "/airport/";
	public static string _spoiler = "/spoiler/";
	public static string _empennage = "/empennage/";
	public static string _shovel = "/shovel/";
	/// <summary>
	/// Overwritten by createCarForRace, createGhostCar and createCarForCarage. createCarBaseMirror
	/// and setCarMod/setCarModH use whatever value the last of those calls left.
	/// </summary>
	private static string _prefabPath = "MZD";
	
	/// <summary>
	/// Builds the full in-race car through createCarBase with isGame true, then adds the LOD group.
	/// An empty shell name returns null, and in that case no LOD is added.
	/// </summary>
	public static GameObject createCarForRace(CarModInfo info, string prefab)
	{
		_prefabPath = prefab;
		GameObject car = createCarBase(info, true);
        if (car != null)
        {
            setLOD(car, info);
        }
		return car;
	}

    /// <summary>
    /// Builds a lighter copy on the "CarMirror" layer using the current _prefabPath without setting
    /// it. The body and glass get simple shaders, the interior and shadow nodes are hidden, and no
    /// accessories or effect prefab are mounted.
    /// </summary>
    public static GameObject createCarBaseMirror(CarModInfo info)
    {
        GameObject car = null;
        // logic: 创建car根节点并加载车壳
        if (string.IsNullOrEmpty(info._carShell))
        {
            Debug.Log("carShell is null");
            return null;
        }

        // For example, with _prefabPath "MZD" and shell "X" this loads "Car/MZD/shell/X".
        car = PrefabPool.Instance.getObject("Car/" + _prefabPath + _shell + info._carShell) as GameObject;

        // The rename must happen before any lookup of the "balance/..." constants, such as the
        // accessory slot paths.
        car.transform.GetChild(0).name = NAME_STATIC_PART;
        //-----------------------------------------------------------------------------------------------
        GameObject body = car.transform.GetChild(0).FindChild(NAME_BODY_BASE).gameObject;

        // Body, Body/Glass, Body/Inside and Parts/Shadow must exist in the shell, since FindChild
        // returns null and reading gameObject from it throws.
        GameObject bodyModel = body.transform.FindChild("Body").gameObject;
        Renderer bodyRenderer = bodyModel.GetComponent<Renderer>();
        bodyRenderer.material.shader = Shader.Find("RaceOL/Car/Car_Paint_Body_Simple");

        GameObject glass = body.transform.FindChild("Body/Glass").gameObject;
        Renderer glassRenderer = glass.GetComponent<Renderer>();
        glassRenderer.material.shader = Shader.Find("RaceOL/Car/Car_Paint_Glass_Sample");

        GameObject inside = body.transform.FindChild("Body/Inside").gameObject;
        inside.SetActive(false);

        GameObject part = car.transform.GetChild(0).FindChild(NAME_BODY_PART).gameObject;

        GameObject shadow = part.transform.FindChild("Shadow").gameObject;
        shadow.SetActive(false);

        // Appending the instance id keeps names distinct when the same shell is spawned more than
        // once.
        car.name = "(mirror)car_" + info._carShell + car.GetInstanceID();

        // 遍历四个轮胎，加载并塞进对应节点
        if (info._carWheel != null)
        {
            // Wheels go to the first four children of Parts by index, so the child order of Parts
            // decides which corner each wheel sits on. Zeroing the local transform places each
            // wheel exactly on its axis node.
            for (var t = 0; t < 4; t++)
            {
                GameObject wheel = PrefabPool.Instance.getObject("Car/" + _prefabPath + _wheel + info._carWheel) as GameObject;
                Renderer wheelRenderer = wheel.GetComponent<Renderer>();
                wheelRenderer.material.shader = Shader.Find("RaceOL/Car/Car_Paint_Body_Simple");
                wheel.name = "wheel";
                wheel.transform.parent = part.transform.GetChild(t);
                wheel.transform.localPosition = Vector3.zero;
                wheel.transform.localEulerAngles = Vector3.zero;
                wheel.transform.localScale = Vector3.one;
            }
        }

        // SetChildLayer changes only descendants, so the root's layer is set separately here.
        car.layer = LayerMask.NameToLayer("CarMirror");
        SetChildLayer(car.transform,LayerMask.NameToLayer("CarMirror"));

        return car;
    }

    /// <summary>
    /// Recursively sets the layer on every descendant of t, depth first. t itself keeps its layer.
    /// </summary>
    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }
	
    /// <summary>
    /// Shared builder. With isGame true, the LOW, MID and WORST GPU tiers get the ChallengeCar body
    /// shader on the body mesh and on each wheel; normal accessories and the "_Effect" prefab are
    /// then mounted. With isGame false (garage), the WORST tier gets the normal accessories and the
    /// Garage body shader but no effect prefab. Other tiers get the H accessories and the
    /// "_Effect_Garage" prefab. Returns null if the shell name is empty.
    /// </summary>
    private static GameObject createCarBase(CarModInfo info, bool isGame)
    {
        GameObject car = null;
        // logic: 创建car根节点并加载车壳
        if(string.IsNullOrEmpty(info._carShell))
        {
            Debug.Log("carShell is null");
            return null;
        }

         car = PrefabPool.Instance.getObject("Car/" + _prefabPath + _shell + info._carShell) as GameObject;

        car.transform.GetChild(0).name = NAME_STATIC_PART;

        //-----------------------------------------------------------------------------------------------

        GameObject part = car.transform.GetChild(0).FindChild(NAME_BODY_PART).gameObject;
        GameObject body = car.transform.GetChild(0).FindChild(NAME_BODY_BASE).gameObject;

        car.name = "car_" + info._carShell + car.GetInstanceID();

        if(isGame)
        {
            if (QualityManager.Instance._gpuLevel == QualityLevel.LOW || QualityManager.Instance._gpuLevel == QualityLevel.MID || QualityManager.Instance._gpuLevel == QualityLevel.WORST)
            {
                MeshRenderer mesh = body.transform.FindChild("Body/m_m").GetComponent<MeshRenderer>();
                mesh.material.shader = Shader.Find("ChallengeCar/Car/Car_Paint_Body");
            }
        }

        // 遍历四个轮胎，加载并塞进对应节点
        if (info._carWheel != null)
        {
            for (var t = 0; t < 4; t++)
            {
                GameObject wheel = PrefabPool.Instance.getObject("Car/" + _prefabPath + _wheel + info._carWheel) as GameObject;
                wheel.name = "wheel";
                wheel.transform.parent = part.transform.GetChild(t);
                wheel.transform.localPosition = Vector3.zero;
                wheel.transform.localEulerAngles = Vector3.zero;
                wheel.transform.localScale = Vector3.one;

                if (isGame)
                {
                    if (QualityManager.Instance._gpuLevel == QualityLevel.LOW || QualityManager.Instance._gpuLevel == QualityLevel.MID || QualityManager.Instance._gpuLevel == QualityLevel.WORST)
                    {
                        MeshRenderer mesh = wheel.GetComponent<MeshRenderer>();
                        mesh.material.shader = Shader.Find("ChallengeCar/Car/Car_Paint_Body");
                    }
                }
            }
        }

        // logic: 装载配件
        if (isGame)
        {
            // Accessories are mounted after the rename to "balance", because their slot paths
            // start with it.
            setCarMod (info, car);

            // logic: 加载特效
            addEffect(car, info, true);
        }
        else 
        {
            if (QualityManager.Instance._gpuLevel == QualityLevel.WORST)
            {
                setCarMod(info, car);
                // 低配显卡不加载护盾和回弹的材质，省下车身的DrawCall
                // 比如被闪电攻击时，这张图不会显示出来，如果你要加，也只需要在这一张图上加入该逻辑，千万别加在其他图上造成DrawCall上升
                MeshRenderer mesh = body.transform.FindChild("Body/m_m").GetComponent<MeshRenderer>();
                mesh.material.shader = Shader.Find("ChallengeCar/Car/Car_Paint_Body(Garage)");
            }
            else
            {
                setCarModH(info, car);
                // logic: 加载特效
                addEffect(car, info, false);
            }
        }

        return car;
    }

	/// <summary>
	/// Does the same work as createCarBase with isGame true, but skips the GPU-tier shader swap and
	/// the LOD group. It sets _prefabPath first so that setCarMod reads this prefab folder.
	/// </summary>
	public static GameObject createGhostCar(CarModInfo info, string prefab)
	{
		_prefabPath = prefab;
		GameObject car = null;
		// logic: 创建car根节点并加载车壳
		if(string.IsNullOrEmpty(info._carShell))
		{
			Debug.Log("carShell is null");
			return null;
		}
		
		car = PrefabPool.Instance.getObject("Car/" + _prefabPath + _shell + info._carShell) as GameObject;

		car.transform.GetChild(0).name = NAME_STATIC_PART;

		//-----------------------------------------------------------------------------------------------
		
		GameObject part = car.transform.GetChild(0).FindChild(NAME_BODY_PART).gameObject;
        GameObject body = car.transform.GetChild(0).FindChild(NAME_BODY_BASE).gameObject;
		
		car.name = "car_" + info._carShell + car.GetInstanceID();

		// 遍历四个轮胎，加载并塞进对应节点
		if(info._carWheel != null)
		{
			for(var t=0; t<4; t++)
			{
                GameObject wheel = PrefabPool.Instance.getObject("Car/" + _prefabPath + _wheel + info._carWheel) as GameObject;
				wheel.name = "wheel";	
				wheel.transform.parent = part.transform.GetChild(t);
				wheel.transform.localPosition = Vector3.zero;
				wheel.transform.localEulerAngles = Vector3.zero;
				wheel.transform.localScale = Vector3.one;
			}			
		}
		
		// logic: 装载配件
        setCarMod (info, car);
		
		// logic: 加载特效
		addEffect(car, info, true);
		
		return car;
	}
	
	/// <summary>
	/// Derives the effect prefab name by cutting the shell name at its last '('. For example,
	/// "Car01(Red)" gives "Car01", which loads "Car/Car01_Effect" or "Car/Car01_Effect_Garage". The
	/// effect path does not include _prefabPath. The shell name must contain '(': otherwise
	/// LastIndexOf returns -1 and Substring throws.
	/// </summary>
	private static void addEffect(GameObject car, CarModInfo info, bool isGame)
	{
		GameObject effect = null;
		string tmp = info._carShell;
		if(string.IsNullOrEmpty(info._carShell))
		{
			D.i("carShell is null");
		}
	
		tmp = info._carShell.Substring(0, info._carShell.LastIndexOf('('));

        if (isGame)
        {
            effect = PrefabPool.Instance.getObject("Car/" + tmp + "_Effect") as GameObject;
        }
        else
        {
            effect = PrefabPool.Instance.getObject("Car/" + tmp + "_Effect_Garage") as GameObject;
        }
		// Assigning parent keeps the world transform, so only the local position is zeroed.
		// Rotation and scale stay as they come out of the pool.
		effect.name = "Effect";
		effect.transform.parent = car.transform.FindChild("balance/body/model/Anim/Base");
		effect.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Adds LODGroupRuntimeForCar to the Anim node, which is the parent of Parts, and sets up two
	/// levels. Level 0 holds the first child of each of the first four Parts children (the wheels
	/// placed by createCarBase) plus the high mesh m_m, with _distance 50. Level 1 holds only the
	/// low mesh m_l, with _distance 400.
	/// </summary>
	static void setLOD(GameObject car, CarModInfo info)
	{
        GameObject part = car.transform.GetChild(0).FindChild(NAME_BODY_PART).gameObject;
        GameObject body = car.transform.GetChild(0).FindChild(NAME_BODY_BASE).gameObject;
        ILODGroupRuntime lodGroup = part.transform.parent.gameObject.AddComponent<LODGroupRuntimeForCar>();
        if(lodGroup == null)
        {
            D.e("LOD component lost");
        }
        LODRuntime[] lodConfs = 
        {
            new LODRuntime{},
            new LODRuntime{}
        };

        lodConfs[0]._renderers = new Renderer[5];
        for(var i=0; i<4; i++)
        {
            GameObject tmp = null;
            tmp = part.transform.GetChild(i).GetChild(0).gameObject;
            lodConfs[0]._renderers[i] = tmp.GetComponent<Renderer>();
        }
        lodConfs[0]._renderers[4] = body.transform.FindChild("Body/m_m").GetComponent<Renderer>();
        lodConfs[0]._distance = 50;

        lodConfs[1]._renderers = new Renderer[1];
        lodConfs[1]._renderers[0] = body.transform.FindChild("Body/m_l").GetComponent<Renderer>();
        lodConfs[1]._distance = 400;

        lodGroup.setup(lodConfs);
	}

    /// <summary>
    /// Works on the object returned by cloneSelf. On that object the H shell and wheel names
    /// replace the normal ones only when they are non-empty and the GPU tier is not WORST. It then
    /// builds through createCarBase with isGame false, and no LOD is added.
    /// </summary>
    public static GameObject createCarForCarage(CarModInfo info, string prefab)
    {
        info = info.cloneSelf();
        if (!string.IsNullOrEmpty(info._carShellH) && QualityManager.Instance._gpuLevel != QualityLevel.WORST)
        {
            info._carShell = info._carShellH;
        }
        if (!string.IsNullOrEmpty(info._carWheelH) && QualityManager.Instance._gpuLevel != QualityLevel.WORST)
        {
            info._carWheel = info._carWheelH;
        }
        _prefabPath = prefab;
        GameObject car = createCarBase(info, false);
        return car;
    }

    /// <summary>
    /// Mounts each non-empty normal accessory name into its slot under the current _prefabPath. An
    /// empty name leaves whatever the slot already holds.
    /// </summary>
    public static void setCarMod(CarModInfo info, GameObject car)
    {
		if(!string.IsNullOrEmpty(info._carSpoiler))
		{
            setCarModForSpoiler(info._carSpoiler, car, _prefabPath);
		}
		if(!string.IsNullOrEmpty(info._carEmpennage))
		{
            setCarModForEmpennage(info._carEmpennage, car, _prefabPath);
		}
		if(!string.IsNullOrEmpty(info._carAirport))
		{
            setCarModForAirPort(info._carAirport, car, _prefabPath);
		}
		if(!string.IsNullOrEmpty(info._carAirModel))
		{
            setCarModForAirModel(info._carAirModel, car, _prefabPath);
		}
    }

    /// <summary>
    /// Same as setCarMod but reads the H accessory names. createCarBase uses it for garage cars on
    /// GPU tiers other than WORST.
    /// </summary>
    public static void setCarModH(CarModInfo info, GameObject car)
    {
        if (!string.IsNullOrEmpty(info._carSpoilerH))
        {
            setCarModForSpoiler(info._carSpoilerH, car, _prefabPath);
        }
        if (!string.IsNullOrEmpty(info._carEmpennageH))
        {
            setCarModForEmpennage(info._carEmpennageH, car, _prefabPath);
        }
        if (!string.IsNullOrEmpty(info._carAirportH))
        {
            setCarModForAirPort(info._carAirportH, car, _prefabPath);
        }
        if (!string.IsNullOrEmpty(info._carAirModelH))
        {
            setCarModForAirModel(info._carAirModelH, car, _prefabPath);
        }
    }

	/// <summary>
	/// Returns quietly if the car has no spoiler slot. The name parameter is the prefab folder,
	/// giving "Car/&lt;name&gt;/spoiler/&lt;path&gt;". Only the first existing child is destroyed;
	/// Object.DestroyObject takes effect at the end of the frame, so the old child still counts in
	/// childCount until then. The new instance is handed to UIHelper.ResetTransform with the slot.
	/// </summary>
	public static void setCarModForSpoiler(string path, GameObject car, string name)
	{
		if(car.transform.FindChild (SPOILER) == null)
		{
			return;
		}
		GameObject slotSpoiler = car.transform.FindChild (SPOILER).gameObject;
		if(slotSpoiler != null)
		{
			path = "Car/" + name + _spoiler + path;
			int size = slotSpoiler.transform.childCount;
			GameObject spoiler = null;
			if(size == 0)
			{
                spoiler = PrefabPool.Instance.getObject(path) as GameObject;
			}else
			{
				GameObject oldSpoiler = slotSpoiler.transform.GetChild (0).gameObject;
				Object.DestroyObject(oldSpoiler);
                spoiler = PrefabPool.Instance.getObject(path) as GameObject;		
			}
			
			UIHelper.ResetTransform (spoiler.transform, slotSpoiler.transform);
		}
	}

	/// <summary>
	/// Same replace-then-mount pattern as the spoiler, for the empennage slot and the "/empennage/"
	/// folder.
	/// </summary>
	public static void setCarModForEmpennage(string path, GameObject car, string name)
	{
		if(car.transform.FindChild (EMPENNAGE) == null)
		{
			return;
		}
		
		GameObject slotEmpennage = car.transform.FindChild (EMPENNAGE).gameObject;
		if(slotEmpennage != null)
		{
            path = "Car/" + name + _empennage + path;
			int size = slotEmpennage.transform.childCount;
			GameObject empennage = null;
			if(size == 0)
			{
                empennage = PrefabPool.Instance.getObject(path) as GameObject;
			}else
			{
				GameObject oldEmpennage = slotEmpennage.transform.GetChild (0).gameObject;
				Object.DestroyObject(oldEmpennage);
                empennage = PrefabPool.Instance.getObject(path) as GameObject;		
			}
			UIHelper.ResetTransform (empennage.transform, slotEmpennage.transform);
		}
	}
	
	
	/// <summary>
	/// Same pattern for the airport slot and the "/airport/" folder.
	/// </summary>
	public static void setCarModForAirPort(string path, GameObject car, string name)
	{
		if(car.transform.FindChild (AIRPORT) == null)
		{
			return;
		}
		
		GameObject slotAirport = car.transform.FindChild (AIRPORT).gameObject;
		if(slotAirport)
		{
			path = "Car/" + name + _airport + path;
			int size = slotAirport.transform.childCount;
			GameObject airport = null;
			if(size == 0)
			{
                airport = PrefabPool.Instance.getObject(path) as GameObject;
			}else
			{
				GameObject oldAirport = slotAirport.transform.GetChild (0).gameObject;
				Object.DestroyObject(oldAirport);
                airport = PrefabPool.Instance.getObject(path) as GameObject;		
			}
			
			UIHelper.ResetTransform (airport.transform, slotAirport.transform);
		}
	}
	/// <summary>
	/// Same pattern for the AirModel slot, but the prefab folder segment is "/shovel/".
	/// </summary>
	public static void setCarModForAirModel(string path, GameObject car, string name)
	{
		if(car.transform.FindChild (AIRMODEL) == null)
		{
			return;
		}
		
		GameObject slotAirModel = car.transform.FindChild (AIRMODEL).gameObject;
		if(slotAirModel)
		{
			path = "Car/" + name + _shovel + path;
			int size = slotAirModel.transform.childCount;
			GameObject airmodel = null;
			if(size == 0)
			{
                airmodel = PrefabPool.Instance.getObject(path) as GameObject;
			}else
			{
				GameObject oldAirModel = slotAirModel.transform.GetChild (0).gameObject;
				Object.DestroyObject(oldAirModel);
                airmodel = PrefabPool.Instance.getObject(path) as GameObject;		
			}
			
			UIHelper.ResetTransform (airmodel.transform, slotAirModel.transform);
		}
	}
	
	
	
	/// <summary>
	/// Loads the shared shadow prefab, puts it under the car root at zero local position and
	/// rotation, and sets every axis of its local scale to 1/info._scale. Returns null when the
	/// pool gives nothing back.
	/// </summary>
	public static GameObject addCarShadow(CarInfo info, GameObject car)
	{
		GameObject shadow = PrefabPool.Instance.getObject("Effect/Car_shadow") as GameObject;
		if(shadow != null)
		{
			shadow.transform.parent = car.transform;
			shadow.transform.localPosition = Vector3.zero;
			shadow.transform.localEulerAngles = Vector3.zero;
			shadow.transform.localScale = new Vector3(1/info._scale, 1/info._scale, 1/info._scale);
		}
		return shadow;
	}
	
	
	/// <summary>
	/// A null car is ignored. CarFadeIn is added on each call.
	/// </summary>
	public static void addFadeInEffect(GameObject car)
	{
		if(car != null)
		{
			car.AddComponent<CarFadeIn>();
		}
	}
	
	/// <summary>
	/// Returns a list with at most one entry, the m_m body renderer at MESH_TRANS. The list is
	/// empty if the node or the component is missing.
	/// </summary>
	public static List<MeshRenderer> getCarRenderers(GameObject car)
	{
		List<MeshRenderer> list = new List<MeshRenderer>();
		var trans = car.transform.FindChild(MESH_TRANS);
		if(trans != null)
		{
			var renderer = trans.GetComponent<MeshRenderer>();
			if(renderer != null)
			{
				list.Add(renderer);
			}
		}
		return list;
	}
	
	/// <summary>
	/// Starts 2 units above pos and casts straight down for pos.y + 3 units against all road
	/// layers, so the ray ends at world y = -1. For example, pos.y = 10 starts at 12 and ends at
	/// -1.
	/// </summary>
	public static bool rayCastRoad(Vector3 pos, out RaycastHit hit)
	{
		return Physics.Raycast(pos + Vector3.up * 2f, Vector3.up * -1f, out hit, pos.y + 3, LayerManager.MASK_ALL_ROAD);
	}
	
	/// <summary>
	/// Uses the target's own up axis, so the ray follows a tilted car. It starts 2 units above the
	/// target and reaches up to 100 units.
	/// </summary>
	public static bool rayCastRoad(Transform tar, out RaycastHit hit)
	{		
		return Physics.Raycast(tar.position + tar.up * 2f, -tar.up, out hit, 100, LayerManager.MASK_ALL_ROAD);				
	}
	
	/// <summary>
	/// Casts along g from a point 2 lengths of g behind pos, up to 100 units, against all road
	/// layers.
	/// </summary>
	public static bool rayCastRoad(Vector3 pos, out RaycastHit hit, Vector3 g, bool isFly, bool isReverse)
	{
		int layer = 0;
		layer = LayerManager.MASK_ALL_ROAD;
		return Physics.Raycast(pos + g*-2f, g, out hit, 100, layer);
		
	}
	
	/// <summary>
	/// Only the jump-board layer gets ROAD_BRICK. Every other layer gets ROAD_NORMALPARA.
	/// </summary>
	public static float[] getSpeedAddition(int layer)
	{		
		if(layer == LayerManager.LAYER_JUMP_BOARD)
		{
			return ROAD_BRICK;
		}
		
		return ROAD_NORMALPARA;
	}
	
	/// <summary>
	/// True when the layer's bit is not in MASK_ROAD_NORMAL, which includes layers that are not
	/// roads at all. For example, layer 9 tests bit 512. C# keeps only the low five bits of the
	/// shift count, so 32 would test bit 0.
	/// </summary>
	public static bool isShakeRoad(int layer)
	{
        int mask = LayerManager.MASK_ROAD_NORMAL;
        return (mask & (1 << layer)) == 0;
	}
	
	/// <summary>
	/// Uses exactly the same test as isShakeRoad.
	/// </summary>
	public static bool isShowArtRoad(int layer)
	{
        int mask = LayerManager.MASK_ROAD_NORMAL;
        return (mask & (1 << layer)) == 0;
	}
	
	/// <summary>
	/// Clears the airport, air model, empennage and spoiler slots in that order. A missing or empty
	/// slot is skipped.
	/// </summary>
	public static void uninstallMod(GameObject car)
	{
        unistallAirport(car);
        unistallAirModel(car);
        unistallEmpennage(car);
		unistallSpoiler(car);
	}
	
	/// <summary>
	/// Destroys only the slot's first child, at the end of the frame. The unistall methods below
	/// follow the same pattern.
	/// </summary>
	public static void unistallAirport(GameObject car)
	{
		if(car.transform.FindChild (AIRPORT) == null)
		{
			return;
		}
		
		GameObject slotAirport = car.transform.FindChild (AIRPORT).gameObject;
		if(slotAirport.transform.childCount != 0)
		{
			GameObject oldAirport = slotAirport.transform.GetChild (0).gameObject;
			Object.DestroyObject(oldAirport);
		}
	}
	public static void unistallAirModel(GameObject car)
	{
		if(car.transform.FindChild (AIRMODEL) == null)
		{
			return;
		}
		
		GameObject slotAirModel = car.transform.FindChild (AIRMODEL).gameObject;
		if(slotAirModel.transform.childCount != 0)
		{
			GameObject oldAirModel = slotAirModel.transform.GetChild (0).gameObject;
			Object.DestroyObject(oldAirModel);
		}
	}
	
	public static void unistallEmpennage(GameObject car)
	{
		if(car.transform.FindChild (EMPENNAGE) == null)
		{
			return;
		}
		
		GameObject slotEmpennage = car.transform.FindChild (EMPENNAGE).gameObject;
		if(slotEmpennage.transform.childCount != 0)
		{
			GameObject oldEmpennage = slotEmpennage.transform.GetChild (0).gameObject;
			Object.DestroyObject(oldEmpennage);
		}
	}
	public static void unistallSpoiler(GameObject car)
	{
		if(car.transform.FindChild (SPOILER) == null)
		{
			return;
		}
		
		GameObject slotSpoiler = car.transform.FindChild (SPOILER).gameObject;
		if(slotSpoiler.transform.childCount != 0)
		{
			GameObject oldSpoiler = slotSpoiler.transform.GetChild (0).gameObject;
			Object.DestroyObject(oldSpoiler);
		}
	}
}
}
