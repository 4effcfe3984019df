/*
 * Interface for arbitrary-size numbers. Arithmetic, clone and construct return an IBigNumber,
 * while IAbs returns nothing and so must change the value itself.
 */
namespace BigNumber
{
    public interface IBigNumber
    {
        IBigNumber IAdd(IBigNumber second);
        IBigNumber ISub(IBigNumber second);
        IBigNumber IMul(IBigNumber second);
        IBigNumber IDiv(IBigNumber second);
        IBigNumber IClone();
        IBigNumber IConstruct(string number);
        void IAbs();
        bool IEqual(IBigNumber second);
        bool ISmaller(IBigNumber second);
    }
}
