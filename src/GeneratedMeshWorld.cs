/*
 * Builds a ribbon mesh from a polyline: each point becomes two vertices one unit either side along
 * z, and neighbouring pairs are joined by two triangles. The constructors start a mesh, and each
 * MeshAdd appends another strip by concatenating vertex and index arrays through join, then
 * recalculates normals.
 */
using UnityEngine;

public class GeneratedMeshWorld
{
	
	Mesh msh;
	
	public GeneratedMeshWorld(Vector3[] vecPos)
	{
		
		msh = new Mesh();
	
		Vector3[] poss = new Vector3[vecPos.Length*2];
		// Three indices per vertex; the loop fills a quad for each consecutive point pair, e.g. 3
		// points give 6 vertices and triangles (0,1,2),(2,1,3),(2,3,4),(4,3,5), and the remaining
		// six entries are left at 0.
		int[]  		tri = new int[poss.Length*3] ;
		
		for(int i =0;i<vecPos.Length;i++)
		{
			poss[i*2] = vecPos[i]-Vector3.forward;
			poss[i*2+1] = vecPos[i]+Vector3.forward;
		}
		
		for (int l = 0; l < tri.Length-6; l += 6)
		{
		
				tri[l] = l/6 * 2;
            tri[l + 1] = l/6 * 2 + 1;
            tri[l + 2] = l/6 * 2 + 2;
            tri[l + 3] = l/6 * 2 + 2;
            tri[l + 4] = l/6 * 2 + 1;
            tri[l + 5] = l/6 * 2 + 3;
		
		}
		
		msh.vertices = poss;
		msh.triangles = tri;
		
		msh.RecalculateNormals();
		
	}
	
	public GeneratedMeshWorld()
	{
		msh = new Mesh();
	}
	
	public void MeshAdd(Vector3[] vecPos)
	{
	
		Vector3[] poss = new Vector3[vecPos.Length*2];
		int[]  		tri = new int[poss.Length*3] ;
		
		for(int i =0;i<vecPos.Length;i++)
		{
			poss[i*2] = vecPos[i]-Vector3.forward;
			poss[i*2+1] = vecPos[i]+Vector3.forward;
		}
		
		for (int l = 0; l < tri.Length-6; l += 6)
		{
		
				tri[l] = l/6 * 2;
            tri[l + 1] = l/6 * 2 + 1;
            tri[l + 2] = l/6 * 2 + 2;
            tri[l + 3] = l/6 * 2 + 2;
            tri[l + 4] = l/6 * 2 + 1;
            tri[l + 5] = l/6 * 2 + 3;
		
		}

		// The appended indices are shifted by the existing vertex count inside join.
		msh.vertices = join(msh.vertices,poss);
		msh.triangles = join(msh.triangles,tri);
		
		msh.RecalculateNormals();
		
	}
	
	public void MeshAdd(Vector3[] vecPos,Vector3 position)
	{
	
		Vector3[] poss = new Vector3[vecPos.Length*2];
		int[]  		tri = new int[poss.Length*3] ;
		
		for(int i =0;i<vecPos.Length;i++)
		{
			// Same as the other overload, with every vertex shifted by position.
			poss[i*2] = vecPos[i]-Vector3.forward+position;
			poss[i*2+1] = vecPos[i]+Vector3.forward+position;
		}
		
		for (int l = 0; l < tri.Length-6; l += 6)
		{
		
				tri[l] = l/6 * 2;
            tri[l + 1] = l/6 * 2 + 1;
            tri[l + 2] = l/6 * 2 + 2;
            tri[l + 3] = l/6 * 2 + 2;
            tri[l + 4] = l/6 * 2 + 1;
            tri[l + 5] = l/6 * 2 + 3;
		
		}

		msh.vertices = join(msh.vertices,poss);
		msh.triangles = join(msh.triangles,tri);
		
		msh.RecalculateNormals();
		
	}
	
	public Mesh mesh
	{
		get {return msh;}
	}
	
	/// <summary>
	/// Returns a new array holding vect3 followed by vect3to.
	/// </summary>
	Vector3[] join(Vector3[] vect3,Vector3[] vect3to)
	{
	
		Vector3[] rVec = new Vector3[vect3.Length+vect3to.Length];
		
		for(int i=0;i<rVec.Length;i++)
		{
		
		if(i < vect3.Length)
		rVec[i] = vect3[i];
		else
		rVec[i] = vect3to[i-vect3.Length];
		
		}
		
		return rVec;
	
	}
	
Vector2[] join(Vector2[] vect3,Vector2[] vect3to)
	{
	
		Vector2[] rVec = new Vector2[vect3.Length+vect3to.Length];
		
		for(int i=0;i<rVec.Length;i++)
		{
		
		if(i < vect3.Length)
		rVec[i] = vect3[i];
		else
		rVec[i] = vect3to[i-vect3.Length];
		
		}
		
		return rVec;
	
	}
	
	/// <summary>
	/// Appended indices are offset by tria.Length/3; since every batch adds three indices per
	/// vertex, this equals the vertices already in the mesh, e.g. 18 indices give an offset of 6.
	/// </summary>
	int[] join(int[] tria,int[] triato)
	{
	
		int[] rVec = new int[tria.Length+triato.Length];
		
		for(int i=0;i<rVec.Length;i++)
		{
		
		if(i < tria.Length)
		rVec[i] = tria[i];
		else
		rVec[i] = triato[i-tria.Length]+tria.Length/3;
		
		}
		
		return rVec;
	
	}
	
}
