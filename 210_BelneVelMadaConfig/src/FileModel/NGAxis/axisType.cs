namespace BelneVel.MadaConfig.FileModel.NGAxis
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
  [System.SerializableAttribute()]
  public enum axisType
  {
    
    Rotator,
    
    Translator,
    
    Spindle,
  }
}
