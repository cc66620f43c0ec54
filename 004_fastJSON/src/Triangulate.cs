using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Ear clipping on x and y only; z is ignored. Output is a flat list of point indices, three per
/// triangle.
/// </summary>
public static class Triangulate {
	// The fallen man's solution - http://www.flipcode.com/archives/Efficient_Polygon_Triangulation.shtml	
	public static int[] Points (List<Vector3> points) {
		
		// Fewer than 3 points give an empty array. If no ear is found within 2*nv tries, the
		// triangles found so far are returned.
		List<int> indices = new List<int>();
		// The number of points
		int pointCount = points.Count;
		// To triangulate we need 3 points
		if (pointCount < 3)
			return indices.ToArray();
		
		// V is the array of indices
		int[] V = new int[pointCount];
		
		// Arrange the indices counter clocwise
		if (Area (points) > 0)
			for (int i = 0; i < pointCount; i++)
				V[i] = i;
		else
			for (int i = 0; i < pointCount; i++)
				V[i] = (pointCount - 1) - i; 

		// The number of vertices
		int nv = pointCount;
		// Max number of iterations before giving up
		int count = 2*nv;
		// Number of triangles created
		int m = 0;
		// The last index
		int v = nv-1;
		
		// Each pass tests the ear centred on v, wrapping indices around the remaining ring in V.
		// The try budget resets after every clip.
		while (nv > 2) {
			// If too many iterations break search
			if ((count--) <= 0)
				return indices.ToArray();
			
			// Indices of three consequtive points
			int u = v;
			// u starts at the previous v, so the search walks forward around the ring instead of
			// restarting.
			if (nv <= u)
				u = 0;
			v = u+1;
			if (nv <= v)
				v = 0;
			int w = v+1;
			if (nv <= w)
				w = 0;

			// If a triangle can be built with vertices u,v,w and we get true
			if (Snip(points, u, v, w, nv, V))
			{
				// The three vertex indices of the triangle
				int a, b, c;
				
				// a,b,c - are the indices of the points
				a = V[u]; 
				b = V[v]; 
				c = V[w];
				
				// Create a triangle with indices a,b,c
				indices.Add(a);
				indices.Add(b);
				indices.Add(c);
				m++;
				// Remove v, since it has been swalled by U, V, and W
				for (int s = v, t = v + 1; t < nv; s++, t++)
					V[s] = V[t];

				// Reduce the number of verticies by one
				nv--;
				// Next iteration should account for the missing v
				count = 2 * nv;
			}
		}
		// Reversing the whole list also reverses each contiguous triplet, turning every triangle
		// from a,b,c into c,b,a and flipping its winding.
		indices.Reverse();
		return indices.ToArray();
	}

	// Find the signed area of the polygon
	static float Area (List<Vector3> points)
	{
		// # of points
		int n = points.Count;
		// Area starts at zero
		float area = 0f;
		// Shoelace formula with p trailing q and wrapping from last to first. For example, the
		// square (0,0),(1,0),(1,1),(0,1) gives +1, so counter-clockwise is positive.
		for (int p = n-1, q = 0; q < n; p = q++)
		{
			Vector3 pval = points[p];
			Vector3 qval = points[q];
			// Increase the area by each pairs product's value 
			area += pval.x * qval.y - qval.x * pval.y;
		}
		// Return the area
		return area * 0.5f;
	}

	// Containment test
	static bool Snip (List<Vector3> points, int u, int v, int w, int n, int[] V)
	{
		int p;
		// u,v,w contains the indeces of the triangle
		// n is the number of points
		// Three points of the triangle
		Vector3 A = points[V[u]];
		Vector3 B = points[V[v]];
		Vector3 C = points[V[w]];
		// Reject degenerate or clockwise triangles
		if (float.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
			return false;
		// Every remaining ring point other than the three corners must lie outside the candidate
		// triangle.
		for (p = 0; p < n; p++)
		{
			// If point p lies within the triangle of A,B,C then return false
			if ((p == u) || (p == v) || (p == w))
				continue;

			Vector3 P = points[V[p]];

			if (InsideTriangle ((Vector2)A, (Vector2)B, (Vector2)C, (Vector2)P))
				return false;
		}
		return true;
	}

	// Whether the closed geometry of P lies within the confines of A,B,C
	static bool InsideTriangle (Vector2 A, Vector2 B, Vector2 C, Vector2 P)
	{
		float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
		float cCROSSap, bCROSScp, aCROSSbp;
		ax = C.x - B.x;
		ay = C.y - B.y;
		bx = A.x - C.x;
		by = A.y - C.y;
		cx = B.x - A.x;
		cy = B.y - A.y;
		apx = P.x - A.x;
		apy = P.y - A.y;
		bpx = P.x - B.x;
		bpy = P.y - B.y;
		cpx = P.x - C.x;
		cpy = P.y - C.y;

		aCROSSbp = ax*bpy - ay*bpx;
		cCROSSap = cx*apy - cy*apx;
		bCROSScp = bx*cpy - by*cpx;

		// Points exactly on an edge count as inside (>= 0), so duplicate or collinear points block
		// the ear.
		return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	}
}
