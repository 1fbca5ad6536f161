namespace BelneVel.MadaConfig.FileModel.Servofile
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  public enum DestinationType {
    
    Servo,
    
    Supply,
    
    PositionSensor,
  }
}
