// The select scene's windows: the character list with the start button, and the new-character form.
using System.Collections.Generic;
using Client.Controls;
using Client.Envir;
using Client.Envir.SelectEnvir;
using Library;
using UnityEngine;
using C = Library.Network.ClientPackets;

namespace Client.Scenes.Views
{
    public sealed class SelectDialog : GameWindow
    {
        public List<SelectInfo> CharacterList = new List<SelectInfo>();
        public List<DXButton> SelectButtons = new List<DXButton>();
        public DXButton StartButton;
        public bool StartGameAttempted;

        private DXButton _SelectedButton;
        public DXButton SelectedButton
        {
            get { return _SelectedButton; }
            set
            {
                if (_SelectedButton != null) _SelectedButton.Label.ForeColour = Color.white;
                _SelectedButton = value;
                if (value != null) value.Label.ForeColour = Color.yellow;
            }
        }

        public SelectInfo SelectedCharacter
        {
            get
            {
                int index = SelectButtons.IndexOf(SelectedButton);
                return index >= 0 && index < CharacterList.Count ? CharacterList[index] : null;
            }
        }

        public bool CanStartGame => !StartGameAttempted && SelectedCharacter != null;

        protected override void Awake()
        {
            base.Awake();
            name = "SelectBox";
            TitleLabel.Text = "选择角色";
            StartButton = DXManager.InitObject<DXButton>();
            StartButton.name = "StartButton";
            StartButton.Parent = this;
            StartButton.Label.Text = "开始游戏";
            StartButton.MouseClick += (o, e) =>
            {
                if (CanStartGame) StartGame();
            };
        }

        public void UpdateCharacters()
        {
            while (SelectButtons.Count < CharacterList.Count)
            {
                DXButton button = DXManager.InitObject<DXButton>();
                button.Parent = this;
                button.Size = new Vector2Int(200, DefaultHeight);
                button.Location = new Vector2Int(10, 40 + SelectButtons.Count * 30);
                button.MouseClick += (o, e) => SelectedButton = (DXButton)o;
                SelectButtons.Add(button);
            }
            for (int i = 0; i < SelectButtons.Count; i++)
            {
                bool used = i < CharacterList.Count;
                SelectButtons[i].Visible = used;
                SelectButtons[i].name = used ? "Character" + i : "Empty" + i;
                SelectButtons[i].Label.Text = used ? $"{CharacterList[i].CharacterName} {CharacterList[i].Level}级 {CharacterList[i].Class}" : string.Empty;
            }
            StartButton.Location = new Vector2Int(10, 50 + SelectButtons.Count * 30);
            if (SelectedCharacter == null) SelectedButton = CharacterList.Count > 0 ? SelectButtons[0] : null;
        }

        public void StartGame()
        {
            StartGameAttempted = true;
            CEnvir.Name = SelectedCharacter.CharacterName;
            SEEnvir.Enqueue(new C.StartGame { SessionID = CEnvir.SessionID, TOMKey = CEnvir.TOMKey, Name = CEnvir.Name, LoginID = CEnvir.LoginID });
        }
    }

    public sealed class NewCharacterDialog : GameWindow
    {
        public DXTextBox CharacterNameTextBox;
        public DXNumberBox HairNumberBox;
        public MirGender SelectedGender = MirGender.Male;
        public MirClass SelectedClass = MirClass.Warrior;
        public bool CreateAttempted;

        protected override void Awake()
        {
            base.Awake();
            name = "CharacterBox";
            TitleLabel.Text = "创建角色";
            CharacterNameTextBox = DXManager.InitObject<DXTextBox>();
            CharacterNameTextBox.Parent = this;
            HairNumberBox = DXManager.InitObject<DXNumberBox>();
            HairNumberBox.Parent = this;
        }

        public void Clear()
        {
            CharacterNameTextBox.InputField.text = string.Empty;
            HairNumberBox.Value = 1;
            SelectedGender = MirGender.Male;
            SelectedClass = MirClass.Warrior;
        }
    }
}
