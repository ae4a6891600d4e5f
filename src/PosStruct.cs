/*
 * Integer 3D grid coordinate used as a dictionary key, with equality and hashing over x, y and z.
 */
using System;

[Serializable]
public struct PosStruct
{
	public int x;
	public int y;
	public int z;
	
	public PosStruct(int x, int y, int z){
		this.x = x;
		this.y = y;
		this.z = z;
	}
	
    public override bool Equals(System.Object that) {
    if (!(that is PosStruct)) {
        return false;
    }
    PosStruct thatPoint = (PosStruct)that;
    if (thatPoint.x != this.x || thatPoint.y != this.y || thatPoint.z != this.z) {
        return false;
    }
    else {
        return true;
    }
}
   
    /// <summary>
    /// Combines the components as ((97*227 + x)*227 + y)*227 + z, wrapping in the default unchecked
    /// context.
    /// </summary>
    public override int GetHashCode() {
        int hash = 97;
        hash = 227 * hash + this.x.GetHashCode();
        hash = 227 * hash + this.y.GetHashCode();
        hash = 227 * hash + this.z.GetHashCode();
        return hash;
    }
	
	
	
}
