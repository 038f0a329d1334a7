// Stand-ins for the Unity plug-ins that the scripts use: PlayerPrefsX, iTween (MoveTo only),
// 2D Toolkit's sprite and sprite collection, and the standard assets' MeshCombineUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A bool kept in PlayerPrefs as the int 1 or 0.</summary>
public static class PlayerPrefsX
{
	public static bool GetBool(string name) => PlayerPrefs.GetInt(name, 0) == 1;
	public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }
}

/// <summary>MoveTo moves an object in a straight line over game time, whatever the ease type.</summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBounce }

	Hashtable args;
	Vector3 from;
	float elapsed;
	bool isLocal => args["islocal"] is bool b && b;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Moves to "position" (local with "islocal") over "time" seconds, then sends "oncomplete" to "oncompletetarget".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
	}

	void Update()
	{
		elapsed += UnityPlayer.deltaTime;
		float t = Math.Min(1, elapsed / Convert.ToSingle(args["time"]));
		Vector3 p = from + ((Vector3)args["position"] - from) * t;
		if (isLocal) transform.localPosition = p; else transform.position = p;
		if (t < 1) return;
		Destroy(this);
		if (args["oncomplete"] is string method) ((GameObject)args["oncompletetarget"] ?? gameObject).SendMessage(method);
	}
}

public class tk2dSpriteCollectionData
{
	public string[] spriteNames;
	public int GetSpriteIdByName(string name) => Array.IndexOf(spriteNames, name);
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public int SortingOrder;
	/// <summary>The sprite shown.</summary>
	public string spriteName;
	public void SetSprite(int spriteId) { spriteName = Collection.spriteNames[spriteId]; }
}

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>One mesh holding each instance's sub-mesh, its vertices moved by the instance's matrix.</summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines)
		{
			foreach (int i in combine.mesh.subMeshes[combine.subMeshIndex]) triangles.Add(vertices.Count + i);
			foreach (Vector3 v in combine.mesh.vertices) vertices.Add(combine.transform.MultiplyPoint(v));
		}
		return new Mesh { vertices = vertices.ToArray(), subMeshes = new[] { triangles.ToArray() } };
	}
}
