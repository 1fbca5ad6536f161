namespace BelneVel.MadaConfig.FileModel.NGCtrl
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  public enum DataTypeType {
    
    @string,
    
    @int,
    
    int64,
    
    @double,
    
    @bool,
  }
}
