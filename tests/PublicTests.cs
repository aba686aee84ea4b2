/*
 * Checks, with xUnit facts, how user values and pins render as text and what the static Model
 * events deliver to their handlers. Each event test subscribes a local handler, raises the event
 * through Model, unsubscribes, then asserts on the values the handler captured.
 */
using SafetyDesigner.BinObj.Gs.Folder;
using SafetyDesigner.Public;
using SafetyLib.BinObj.Base;
using SafetyLib.BinObj.Gs;
using Xunit;

namespace SafetyDesigner.Tests
{
    public class PublicTests
    {
        [Fact]
        public void UsrValueShowsItsValueInItsFormat()
        {
            Assert.Equal("5 s", new UsrValue(5, "{0} s").ToString());
            // A format with no placeholder shows only its text, so value 255 renders as "∞".
            Assert.Equal("∞", new UsrValue(255, "∞").ToString());
        }

        [Fact]
        public void PinNamesTheMutingPairOfItsFunction()
        {
            // The pin's text comes from its muting function, not from the two inputs it joins.
            Assert.Equal("MUTE1A→MUTE1B", new Pin(GsIo.MutingSensorAdot1, SafeInput.IN1P, SafeInput.IN2P).ToString());
            Assert.Equal("MUTE2A→MUTE2B", new Pin(GsIo.MutingSensorBdot1, SafeInput.IN3P, SafeInput.IN4P).ToString());
        }

        [Fact]
        public void ModelRaisesStepBankAndBuildEventsWithWhatTheyCarry()
        {
            var flash = new GsFlash();
            object stepSender = null;
            var step = -1;
            void OnStep(object s, int e) { stepSender = s; step = e; }
            // The events are static, so each handler is removed before asserting to keep it out of
            // later tests.
            Model.StepChanged += OnStep;
            Model.OnStepChanged(4, flash);
            Model.StepChanged -= OnStep;
            Assert.Same(flash, stepSender);
            Assert.Equal(4, step);

            BankObj changed = null;
            var area = -1;
            void OnBank(BankObj b, int a) { changed = b; area = a; }
            Model.BankChanged += OnBank;
            Model.OnBankChanged(flash.Banks[1]);
            Assert.Same(flash.Banks[1], changed);
            // Raising with only a bank reports area 0.
            Assert.Equal(0, area);
            Model.OnBankChanged(flash.Banks[0], 2);
            Model.BankChanged -= OnBank;
            Assert.Same(flash.Banks[0], changed);
            Assert.Equal(2, area);

            // Starting from a real bank lets Assert.Null prove the handler ran and received null.
            BankObj built = flash.Banks[2];
            void OnBuild(object s, BankObj b) => built = b;
            Model.BankBuild += OnBuild;
            Model.OnBankBuild();
            Model.BankBuild -= OnBuild;
            Assert.Null(built);
        }
    }
}
