/*
 * Static pass-through wrappers over Unity's Physics.OverlapSphere and Physics.Raycast, one per
 * overload shape, each returning exactly what the Unity call returns. No state is kept and no
 * argument is altered, so callers can use these in place of the Physics calls directly.
 */
using UnityEngine;

public class PhysicsFacade
{
	/// <summary>
	/// Returns the colliders touching or inside the sphere; with no mask, all layers are tested.
	/// </summary>
	public static Collider[] OverlapSphere(Vector3 position, float radius)
	{
		Collider[] result = Physics.OverlapSphere(position, radius);
		return result;
	}

	/// <summary>
	/// layerMask is a bit mask: layer n is included when bit n is set, so 1 &lt;&lt; 8 tests only
	/// layer 8.
	/// </summary>
	public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
	{
		Collider[] result = Physics.OverlapSphere(position, radius, layerMask);
		return result;
	}

	/// <summary>
	/// An unbounded ray against Unity's default raycast layers, reporting only whether anything was
	/// hit.
	/// </summary>
	public static bool Raycast(Ray ray)
	{
		bool result = false;
		result = Physics.Raycast(ray);
		return result;
	}

	public static bool Raycast(Ray ray, float maxDistance)
	{
		bool result = false;
		result = Physics.Raycast(ray, maxDistance);
		return result;
	}

	/// <summary>
	/// Unity fills hitInfo; its contents are meaningful only when the result is true.
	/// </summary>
	public static bool Raycast(Ray ray, out RaycastHit hitInfo)
	{
		bool result = false;
		result = Physics.Raycast(ray, out hitInfo);
		return result;
	}

	public static bool Raycast(Vector3 origin, Vector3 direction)
	{
		bool result = false;
		result = Physics.Raycast(origin, direction);
		return result;
	}

	/// <summary>
	/// Only hits within maxDistance along the ray, on the masked layers, count.
	/// </summary>
	public static bool Raycast(Ray ray, float maxDistance, int layerMask)
	{
		bool result = false;
		result = Physics.Raycast(ray, maxDistance, layerMask);
		return result;
	}

	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
	{
		bool result = false;
		result = Physics.Raycast(ray, out hitInfo, maxDistance);
		return result;
	}

	public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
	{
		bool result = false;
		result = Physics.Raycast(origin, direction, maxDistance);
		return result;
	}

	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
	{
		bool result = false;
		result = Physics.Raycast(origin, direction, out hitInfo);
		return result;
	}

	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
	{
		bool result = false;
		result = Physics.Raycast(ray, out hitInfo, maxDistance, layerMask);
		return result;
	}

	public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
	{
		bool result = false;
		result = Physics.Raycast(origin, direction, maxDistance, layerMask);
		return result;
	}

	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
	{
		bool result = false;
		result = Physics.Raycast(origin, direction, out hitInfo, maxDistance);
		return result;
	}

	/// <summary>
	/// The most specific overload. The others behave like it with Unity's defaults: infinite
	/// distance and the default raycast layers.
	/// </summary>
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
	{
		bool result = false;
		result = Physics.Raycast(origin, direction, out hitInfo, maxDistance, layerMask);
		return result;
	}
}
