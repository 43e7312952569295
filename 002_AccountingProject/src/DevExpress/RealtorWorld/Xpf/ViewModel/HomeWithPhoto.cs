/*
 * Placeholder type with only an empty parameterless constructor and no other members.
 */
namespace DevExpress.RealtorWorld.Xpf.ViewModel {
    public class HomeWithPhoto {
        public HomeWithPhoto() { }
    }
}
