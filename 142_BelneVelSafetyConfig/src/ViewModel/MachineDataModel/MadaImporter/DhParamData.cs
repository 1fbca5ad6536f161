using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaImporter
{/// <summary>
 /// Contains DH param data.
 /// </summary>
 [ExcludeFromAutomaticTest]
 internal class DhParamData
 {
   /// <summary>
   /// Initializes a new instance of the <see cref="DhParamData"/> class.
   /// </summary>
   public DhParamData()
   {
     // Every array is allocated here with a fixed length: 12 for the first five and 3 for the last
     // four. Indexing into a new instance therefore needs no null check, but the public setters
     // can replace the arrays with other lengths or null.
     this.DH_a = new double[12];
     this.DH_alpha = new double[12];
     this.DH_d = new double[12];
     this.DH_theta = new double[12];
     this.DH_elDH = new double[12];
     this.DH_PDH1Ro = new double[3];
     this.DH_RDH1Ro = new double[3];
     this.DH_PWpDHn = new double[3];
     this.DH_RWpDHn = new double[3];
   }

   /// <summary>
   /// Gets or sets the DH a.
   /// </summary>
   /// <value>The DH a.</value>
   public double[] DH_a { get; set; }

   /// <summary>
   /// Gets or sets the DH alpha.
   /// </summary>
   /// <value>The DH alpha.</value>
   public double[] DH_alpha { get; set; }

   /// <summary>
   /// Gets or sets the DH d.
   /// </summary>
   /// <value>The DH d.</value>
   public double[] DH_d { get; set; }

   /// <summary>
   /// Gets or sets the DH EL dh.
   /// </summary>
   /// <value>The DH EL dh.</value>
   public double[] DH_elDH { get; set; }

   /// <summary>
   /// Gets or sets the DH P dh1 ro.
   /// </summary>
   /// <value>The DH P dh1 ro.</value>
   public double[] DH_PDH1Ro { get; set; }

   /// <summary>
   /// Gets or sets the DH P wp dh n.
   /// </summary>
   /// <value>The DH P wp dh n.</value>
   public double[] DH_PWpDHn { get; set; }

   /// <summary>
   /// Gets or sets the DH R dh1 ro.
   /// </summary>
   /// <value>The DH R dh1 ro.</value>
   public double[] DH_RDH1Ro { get; set; }

   /// <summary>
   /// Gets or sets the DH R wp dh n.
   /// </summary>
   /// <value>The DH R wp dh n.</value>
   public double[] DH_RWpDHn { get; set; }

   /// <summary>
   /// Gets or sets the DH theta.
   /// </summary>
   /// <value>The DH theta.</value>
   public double[] DH_theta { get; set; }
 }
}
