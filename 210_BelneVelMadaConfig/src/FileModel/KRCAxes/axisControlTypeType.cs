namespace BelneVel.MadaConfig.FileModel.KRCAxes
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  public enum axisControlTypeType {
    
    PositionControl,
    
    PositionTorqueControl,
    
    PositionForceControl,
  }
}
