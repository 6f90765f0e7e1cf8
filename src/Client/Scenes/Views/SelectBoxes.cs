// The select scene's windows: the character list with its buttons, and the new-character form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Client.Controls;
using Client.Envir;
using Client.Envir.SelectEnvir;
using Library;
using UnityEngine;
using C = Library.Network.ClientPackets;

namespace Client.Scenes.Views
{
    /// <summary>
    /// Character buttons pair with CharacterList by index. Surplus buttons stay hidden and map to
    /// no character.
    /// </summary>
    public sealed class SelectDialog : GameWindow
    {
        public List<SelectInfo> CharacterList = new List<SelectInfo>();
        public List<DXButton> SelectButtons = new List<DXButton>();
        public DXButton StartButton, NewCharacterButton, DeleteButton, LogoutButton;
        public bool StartGameAttempted;

        private DXButton _SelectedButton;
        public DXButton SelectedButton
        {
            get { return _SelectedButton; }
            set
            {
                // The previous button returns to white unless it was disposed, and the new one
                // turns yellow. Null clears the highlight.
                if (_SelectedButton != null && !_SelectedButton.IsDisposed) _SelectedButton.Label.ForeColour = Color.white;
                _SelectedButton = value;
                if (value != null) value.Label.ForeColour = Color.yellow;
            }
        }

        public SelectInfo SelectedCharacter
        {
            get
            {
                // An unset button gives -1, and a button past the list gives an index out of
                // range; both return null.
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
            CloseButton.Visible = false;
            Size = new Vector2Int(260, 300);
            // The row number (0 to 3) is stored in Tag and drives the button layout in
            // UpdateCharacters.
            StartButton = NewButton("StartButton", "开始游戏", 0, () =>
            {
                if (SelectedCharacter == null) DXMessageBox.Show("请先选择一个角色.", "开始游戏");
                else if (CanStartGame) StartGame();
            });
            NewCharacterButton = NewButton("NewCharacterButton", "创建角色", 1, () =>
            {
                // The cast holds only while the active scene is a SelectScene.
                SelectScene scene = (SelectScene)ActiveScene;
                scene.CharacterBox.Clear();
                scene.CharacterBox.Visible = true;
            });
            DeleteButton = NewButton("DeleteCharacterButton", "删除角色", 2, DeleteCharacter);
            LogoutButton = NewButton("LogoutButton", "返回登录", 3, () => SEEnvir.Enqueue(new C.Logout()));
        }

        private DXButton NewButton(string buttonName, string text, int row, Action action)
        {
            DXButton button = DXManager.InitObject<DXButton>();
            button.name = buttonName;
            button.Parent = this;
            button.Size = new Vector2Int(110, DefaultHeight);
            button.Label.Text = text;
            button.MouseClick += (o, e) => action();
            button.Tag = row;
            return button;
        }

        public void UpdateCharacters()
        {
            // Buttons are only ever added, never removed. If the list shrinks from 3 to 2, the
            // third button is hidden and renamed Empty2.
            while (SelectButtons.Count < CharacterList.Count)
            {
                DXButton button = DXManager.InitObject<DXButton>();
                button.Parent = this;
                button.Size = new Vector2Int(200, DefaultHeight);
                button.Location = new Vector2Int(10, 40 + SelectButtons.Count * 30);
                // A click selects the clicked button itself.
                button.MouseClick += (o, e) => SelectedButton = (DXButton)o;
                SelectButtons.Add(button);
            }
            for (int i = 0; i < SelectButtons.Count; i++)
            {
                bool used = i < CharacterList.Count;
                SelectButtons[i].Visible = used;
                SelectButtons[i].name = used ? "Character" + i : "Empty" + i;
                // The label shows the name, the level with "级", and the class's description text.
                SelectButtons[i].Label.Text = used ? $"{CharacterList[i].CharacterName} {CharacterList[i].Level}级 {ClassName(CharacterList[i].Class)}" : string.Empty;
            }
            foreach (DXButton button in new[] { StartButton, NewCharacterButton, DeleteButton, LogoutButton })
                button.Location = new Vector2Int(10 + (int)button.Tag % 2 * 120, 50 + (SelectButtons.Count + (int)button.Tag / 2) * 30);
            // A selection that still maps to a character is kept. Otherwise the first character is
            // selected, or none when the list is empty.
            if (SelectedCharacter == null) SelectedButton = CharacterList.Count > 0 ? SelectButtons[0] : null;
        }

        public static string ClassName(MirClass mirClass)
        {
            // Returns the class member's Description attribute, or null if it has none.
            return typeof(MirClass).GetMember(mirClass.ToString())[0].GetCustomAttribute<DescriptionAttribute>()?.Description;
        }

        public void StartGame()
        {
            // Setting the flag makes CanStartGame false. This needs a selected character, and the
            // name taken from it is sent along with the session, key and login ID.
            StartGameAttempted = true;
            CEnvir.Name = SelectedCharacter.CharacterName;
            SEEnvir.Enqueue(new C.StartGame { SessionID = CEnvir.SessionID, TOMKey = CEnvir.TOMKey, Name = CEnvir.Name, LoginID = CEnvir.LoginID });
        }

        // The chosen character is deleted once the player confirms.
        private void DeleteCharacter()
        {
            // The character is captured before confirming, so Yes deletes this one even if the
            // selection changes meanwhile.
            SelectInfo character = SelectedCharacter;
            if (character == null)
            {
                DXMessageBox.Show("请先选择一个角色.", "删除角色");
                return;
            }
            DXMessageBox box = DXMessageBox.Show($"确定要删除角色 {character.CharacterName} 吗?", "删除角色");
            box.buttons = DXMessageBoxButtons.YesNo;
            // Only Yes sends the removal; No adds nothing here.
            box.YesButton.MouseClick += (o, e) => SEEnvir.Enqueue(new C.RemoveCharacter { CharacterIndex = character.CharacterIndex });
        }
    }

    public sealed class NewCharacterDialog : GameWindow
    {
        public DXTextBox CharacterNameTextBox;
        public DXNumberBox HairNumberBox;
        public DXLabel ChoiceLabel;
        public DXButton CreateButton;
        public MirGender SelectedGender = MirGender.Male;
        public MirClass SelectedClass = MirClass.Warrior;
        public bool CreateAttempted;

        protected override void Awake()
        {
            base.Awake();
            name = "CharacterBox";
            TitleLabel.Text = "创建角色";
            Size = new Vector2Int(300, 260);
            CharacterNameTextBox = DXManager.InitObject<DXTextBox>();
            CharacterNameTextBox.name = "CharacterNameTextBox";
            CharacterNameTextBox.Parent = this;
            CharacterNameTextBox.Location = new Vector2Int(10, 40);
            HairNumberBox = DXManager.InitObject<DXNumberBox>();
            HairNumberBox.name = "HairNumberBox";
            HairNumberBox.Parent = this;
            HairNumberBox.Location = new Vector2Int(10, 70);
            HairNumberBox.MinValue = 1;
            // Hair style ranges from 1 to 9.
            HairNumberBox.MaxValue = 9;
            int x = 10;
            foreach (MirClass mirClass in new[] { MirClass.Warrior, MirClass.Wizard, MirClass.Taoist, MirClass.Assassin })
                NewButton("Class" + mirClass, SelectDialog.ClassName(mirClass), new Vector2Int(x += 70, 100) - new Vector2Int(70, 0), () => SelectedClass = mirClass);
            NewButton("GenderMale", "男", new Vector2Int(10, 130), () => SelectedGender = MirGender.Male);
            NewButton("GenderFemale", "女", new Vector2Int(80, 130), () => SelectedGender = MirGender.Female);
            ChoiceLabel = DXManager.InitObject<DXLabel>();
            ChoiceLabel.name = "ChoiceLabel";
            ChoiceLabel.Parent = this;
            ChoiceLabel.Location = new Vector2Int(10, 160);
            CreateButton = NewButton("CreateButton", "创建", new Vector2Int(10, 220), Create);
            NewButton("CancelButton", "取消", new Vector2Int(150, 220), () => Visible = false);
        }

        private DXButton NewButton(string buttonName, string text, Vector2Int location, Action action)
        {
            DXButton button = DXManager.InitObject<DXButton>();
            button.name = buttonName;
            button.Parent = this;
            button.Size = new Vector2Int(64, DefaultHeight);
            button.Location = location;
            button.Label.Text = text;
            button.MouseClick += (o, e) => action();
            return button;
        }

        public override void Process()
        {
            base.Process();
            // Rebuilt every frame from the chosen class, the gender and the hair value.
            if (ChoiceLabel != null) ChoiceLabel.Text = $"{SelectDialog.ClassName(SelectedClass)} {(SelectedGender == MirGender.Female ? "女" : "男")} 发型{HairNumberBox.Value}";
        }

        public void Create()
        {
            // One create request per flag. Clear does not reset it.
            if (CreateAttempted) return;
            CreateAttempted = true;
            SEEnvir.Enqueue(new C.CreateCharacter { CharacterName = CharacterNameTextBox.InputField.text, Class = SelectedClass, Gender = SelectedGender, HairType = (int)HairNumberBox.Value });
        }

        public void Clear()
        {
            CharacterNameTextBox.InputField.text = string.Empty;
            // Clear puts the hair back to its minimum and restores the Warrior/Male defaults.
            HairNumberBox.Value = 1;
            SelectedGender = MirGender.Male;
            SelectedClass = MirClass.Warrior;
        }
    }
}
