/*
 * Contract for an item with a Tag whose checked state can be set.
 */
namespace SafetyDesigner.Public.Interface
{
    public interface ISetCheck
    {
        object Tag { get; set; }

        void SetCheck(bool value);
    }
}
