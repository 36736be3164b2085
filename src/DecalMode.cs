/// <summary>
/// Two decal modes numbered by order: MESH_COLLIDER is 0 and MESH_FILTER is 1.
/// </summary>
public enum DecalMode
{

	MESH_COLLIDER,

	MESH_FILTER
}
