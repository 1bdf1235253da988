/*
 * Gives a jump board a gravity rate set in the Inspector, exposed through the IItemJumpBoard
 * getter.
 */
using UnityEngine;
using Race;
using Socket;

public class JumpBoard : MonoBehaviour,IItemJumpBoard {
	public float _gravityRate;
	public float getGravityRate(){
		return _gravityRate;
	}
}
