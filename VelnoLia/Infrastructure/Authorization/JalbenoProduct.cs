using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;
using Jalbeno.Framework.Annotations;
using Jalbeno.Framework.Localization;

namespace VelnoLia.Infrastructure.Authorization
{
    /// <summary>
    /// All available Jalbeno Products.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [TypeConverter(typeof(LocalizedDisplayNameEnumConverter))]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum JalbenoProduct
    {
        /// <summary>
        /// The DISPO
        /// </summary>
        [Display(Name = "thea.dispo")]
        theaDispo = 1,
        /// <summary>
        /// The PERSO
        /// </summary>
        [Display(Name = "thea.perso")]
        theaPerso,
        /// <summary>
        /// The CHOR
        /// </summary>
        [Display(Name = "thea.chor")]
        theaChor,
        /// <summary>
        /// The EXPORT
        /// </summary>
        [Display(Name = "thea.export")]
        theaExport,
        /// <summary>
        /// The VERTRAG
        /// </summary>
        [Display(Name = "thea.contract")]
        theaContract,
        /// <summary>
        /// The BUDGET
        /// </summary>
        [Display(Name = "thea.budget")]
        theaBudget,
        /// <summary>
        /// Kontakt-App
        /// </summary>
        [Display(Name = "thea.kontakt")]
        theaContact,
        /// <summary>
        /// The BALLETT
        /// </summary>
        [Display(Name = "thea.ballett")]
        theaBallett,
        /// <summary>
        /// The Orchester
        /// </summary>
        [Display(Name = "thea.orchester")]
        theaOrchester,
        /// <summary>
        /// The Works
        /// </summary>
        [Display(Name = "thea.works")]
        theaWorks,

        /// <summary>
        /// The data import and export
        /// </summary>
        [Display(Name = "thea.transfer")]
        theaTransfer,
        /// <summary>
        /// The Production Chart
        /// </summary>
        [Display(Name = "thea.productionchart")]
        ProductionChart,

        /// <summary>
        /// The library
        /// </summary>
        [Display(Name = "thea.library")]
        theaLibrary,

        /// <summary>
        /// thea.dispo web
        /// </summary>
        [Display(Name = "thea.dispo-web")]
        theaDispoWeb,
        
        /// <summary>
        /// thea.orchester web
        /// </summary>
        [Display(Name = "thea.orchester-web")]
        theaOrchesterWeb,

        /// <summary>
        /// The order management
        /// </summary>
        [Display(Name = "thea.order")]
        theaOrder,

        /// <summary>
        /// Jalbeno travel
        /// </summary>
        [Display(Name = "thea.travel")]
        theaTravel,

        /// <summary>
        /// The perso web
        /// </summary>
        [Display(Name = "thea.perso-web")]
        theaPersoWeb,

        /// <summary>
        /// The contact web
        /// </summary>
        [Display(Name = "thea.contact-web")]
        theaContactWeb,
        
        /// <summary>
        /// The statisterie
        /// </summary>
        [Display(Name = "thea.statisterie")]
        theaStatisterie,

        /// <summary>
        /// The staff and work places planning
        /// </summary>
        [Display(Name = "thea.staff")]
        theaStaff,

        /// <summary>
        /// The theatrical apparel planning
        /// </summary>
        [Display(Name = "thea.costume")]
        theaCostume
    }
}
