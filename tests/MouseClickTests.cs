using MouseComboDevice360King;
using MouseComboDevice360King.MvvM.VM;
using Xunit;

public class MouseClickTests
{
    [Fact]
    public void StopRule_EndsAfterNClicksOrNSeconds_ManualNever()
    {
        var vm = new _1MouseClickVM { ClicksCount = 3, ClicksTime = 2 };
        vm.MumberOfRDType = GlobalEnumHelpBase.NumberOfRDTypeEnum.MumberStop;
        Assert.True(vm.IsContinue(2, 100));
        Assert.False(vm.IsContinue(3, 0));
        vm.MumberOfRDType = GlobalEnumHelpBase.NumberOfRDTypeEnum.TimeStop;
        Assert.True(vm.IsContinue(100, 1.9));
        Assert.False(vm.IsContinue(0, 2));
        vm.MumberOfRDType = GlobalEnumHelpBase.NumberOfRDTypeEnum.ManuallyStop;
        Assert.True(vm.IsContinue(100, 100));
    }
}
