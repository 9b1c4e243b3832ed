/*
 * Speech record extended with one FreiburgerSrt result object.
 */
namespace DRATELIO.Common.TestData.Audiometry
{
  public class Freiburger : Speech
  {
    public FreiburgerSrt FreiburgerSrt { get; set; }
  }
}
