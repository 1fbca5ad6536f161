namespace BelneVel.MadaConfig.FileModel.Servofile
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  public enum ValueType {
    
    INT8,
    
    INT16,
    
    UINT16,
    
    INT32,
    
    FLOAT32,
  }
}
