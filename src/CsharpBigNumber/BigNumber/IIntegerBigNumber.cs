/*
 * Integer variant of IBigNumber that adds a modulo operation.
 */
namespace BigNumber
{
    public interface IIntegerBigNumber : IBigNumber
    {
        IBigNumber IMod(IBigNumber second);
    }
}
