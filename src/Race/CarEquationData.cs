/*
 * Holds car physics parameters, including collision strength and its attenuation, in a plain
 * record. All fields are public floats that stay zero until assigned.
 */
namespace Race {
  public class CarEquationData {
    public float _const120;
    public float _const0005;
    public float _const01;
    public float _const150;
    public float _const0002;
    public float _const100;
    public float _collisionStrength;
    public float _collisionStrengthAttenuation;
    public float _const150Old;
    public float _dirRadio;
    public float _constOpa6;
    public float _constOpa1600;
    public float _const2;
    public float _const3;
  }
}
